/*
 * Shows a legendary weapon's icon with a count of known recipe parts; a click opens a recipe view.
 * init must run first. It loads the sprite, creates the recipe view as a child, counts known and
 * total parts from the blacksmith's flags, then hides the view. The button stays active only while
 * at least one part is known.
 */
using UnityEngine;

public class buttonLegentaryUnknown : MonoBehaviour {

	public LegendaryRecipe legentaryRecipeViewPrefab;
	public TextMesh nbPartsValue;
	
	private short legendaryId;
	private LegendaryRecipe myLegentaryRecipeView;
	private short nbRecipe;
	private short nbPartsKnown;
	private SpriteRenderer spriteRenderer;
	
	public void init(short pLegendaryId){
		legendaryId = pLegendaryId;
		
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = SpriteInResourcesManager.Instance.getLegendaryWeapon(pLegendaryId);
		
		// The recipe view is created in init and stays inactive until displayRecip.
		myLegentaryRecipeView = Instantiate(legentaryRecipeViewPrefab) as LegendaryRecipe;
		myLegentaryRecipeView.init(pLegendaryId);
		myLegentaryRecipeView.transform.parent = transform;
		
		bool[] data = Blacksmith.Instance.getLegendaryRecipeBoolArray(pLegendaryId);
		myLegentaryRecipeView.diplayRecipeParts(data);
		nbPartsKnown = (short) myLegentaryRecipeView.getNumberOfPartsKnown(data);
		nbRecipe = (short) myLegentaryRecipeView.getNumberOfRecipeParts(pLegendaryId);
		myLegentaryRecipeView.displayRecipNbText(pLegendaryId, nbPartsKnown, nbRecipe);
		// The shown count goes through getNbPartsKnown, so it never exceeds the recipe total.
		updateNumberRecipe(getNbPartsKnown());
		myLegentaryRecipeView.gameObject.SetActive(false);
		
		
	}
	
	public void updateNumberRecipe(short pNbPartsKnown){
		nbPartsValue.text = pNbPartsKnown.ToString() + "/" + nbRecipe.ToString();
		// With zero known parts, the button is hidden.
		gameObject.SetActive(pNbPartsKnown > 0);
	}
	
	private void OnMouseUpAsButton(){
		// Opens the recipe only when no popup is recorded as current.
		if(Game.Instance.currentPopup == null){
			displayRecip();
		}
	}
	
	public void displayRecip(){
		myLegentaryRecipeView.gameObject.SetActive(true);
		myLegentaryRecipeView.transform.setXYPositions(Camera.main.transform.position.x, Camera.main.transform.position.y);
		// Over half a second, the view moves from the button's position to the camera centre and
		// grows from zero scale.
		iTween.MoveFrom(myLegentaryRecipeView.gameObject, iTween.Hash("position", transform.position, "time", 0.5f));
		iTween.ScaleFrom(myLegentaryRecipeView.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f));
		Game.Instance.playSound(SoundManager.SOUND_ID.POPUP_OBJECTS);
		// Recording the view as the current popup blocks the other popup-guarded buttons until it
		// is cleared.
		Game.Instance.currentPopup = myLegentaryRecipeView.transform;
	}
	
	public short getLegendaryId(){
		return legendaryId;
	}
	
	public short getNbPartsKnown(){
		// Caps the count at the recipe total; for example, 5 known of a 4-part recipe reports 4.
		if(nbPartsKnown > nbRecipe){
			return nbRecipe;
		}
		return nbPartsKnown;
	}
}
