/*
 * A tutorial popup that shows a localized title, a wrapped description, an optional icon and one
 * chosen animation root. Awake hides every animation root until the caller turns one on with a
 * display method. Escape closes the popup through its Popup component, but only when Game reports
 * it as the current popup.
 */
using UnityEngine;

public class PopupTutoEvent : MonoBehaviour {

	public TextMesh title;
	public TextMesh description;
	public SpriteRenderer icon;

	public Transform createMoltAnims;
	public Transform sellWeaponAnims;
	public Transform fusionMineralsAnims;
	public Transform createMoltNiv2Anims;

	// Use this for initialization
	void Awake () {
		createMoltAnims.gameObject.SetActive(false);
		sellWeaponAnims.gameObject.SetActive(false);
		fusionMineralsAnims.gameObject.SetActive(false);
		createMoltNiv2Anims.gameObject.SetActive(false);
	}

	public void init(string pTitleKey , string pDescriptionKey ,Sprite pSprite){
		title.text = LanguageManager.Instance.getString(pTitleKey);
		// The localized description goes through TextUtilsTQ.formatString with the arguments 120
		// and 3 before it is shown.
		description.text = TextUtilsTQ.formatString(LanguageManager.Instance.getString(pDescriptionKey),120,3);
		// A null sprite keeps the icon the popup already has, and the two-argument overload relies
		// on this.
		if(pSprite != null){
			icon.sprite = pSprite;
		}
	}

	public void init(string pTitleKey , string pDescriptionKey){
		init(pTitleKey,pDescriptionKey,null);
	}

	public void displayCreateMoltAnim(){
		createMoltAnims.gameObject.SetActive(true);
	}

	public void displaySellWeaponAnim(){
		sellWeaponAnims.gameObject.SetActive(true);
	}

	public void displayMineralFusionAnim(){
		fusionMineralsAnims.gameObject.SetActive(true);
	}

	public void displayCreateMoltNiv2Anim(){
		createMoltNiv2Anims.gameObject.SetActive(true);
	}

	/// <summary>
	/// The magic slots and weapon gem displays both reuse the createMoltAnims root.
	/// </summary>
	public void displayMagicSlotsAnim(){
		createMoltAnims.gameObject.SetActive(true);
	}

	public void displayWeaponGemAnim(){
		createMoltAnims.gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape)){
			Game game = Camera.main.GetComponent<Game>();
			if(game.currentPopup != null && game.currentPopup.GetComponent<PopupTutoEvent>() == this){
				GetComponent<Popup>().close();
			}
		}
	}
}
