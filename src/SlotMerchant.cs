/*
 * A shop cell that holds one element with a price and a stock count. Awake hides the whole slot,
 * and addElement shows it once it is filled. addQte then shows or hides it as the stock rises
 * above zero or falls to zero. Promo items draw their price in green.
 */
using UnityEngine;

public class SlotMerchant : MonoBehaviour
{
	private Transform element;
	private short index;
	private short qte;
	private bool promo;
	public TextMesh price;
	public TextMesh qteText;
	/// <summary>
	/// Price color from the prefab, kept in Awake so it can be restored after a promo.
	/// </summary>
	private Color defaultPriceColor;

	public void init (short pIndex)
	{
		index = pIndex;
	}

	void OnMouseUpAsButton ()
	{
		iTween.ScaleFrom(this.gameObject, iTween.Hash("x",0.8f,"y",0.8f,"time",0.5f,"easeType","easeOutElastic"));
	}

	void Awake(){
		transform.setDisplay(false);
		defaultPriceColor = price.color;
	}

	/// <summary>
	/// Any previous element is destroyed first. The stock restarts at 0 before addQte, so pQte
	/// becomes the count instead of adding to the old one.
	/// </summary>
	public void addElement (Transform pElement, int pPrice, int pQte, bool pPromo)
	{
		if(element != null){
			destroyElement();
		}
		element = pElement;
		element.parent = transform;
		element.rotation = Quaternion.identity;
		element.position = new Vector3 (transform.position.x, transform.position.y, -1);
		setPrice(pPrice);
		promo = pPromo;
		transform.setDisplay(true);
		if(pPromo){
			price.color = Color.green;
		} else{
			price.color = defaultPriceColor;
		}
		qte = 0;
		addQte((short)pQte);
	}

	public void setPrice(int pPrice){
		price.GetComponent<IncrementalText>().setTextDirect(pPrice);

	}
	/// <summary>
	/// A stock of 1 hides the label and a stock of 3 shows "x3". A stock of 0 or below hides the
	/// slot and disables the element's collider.
	/// </summary>
	public void addQte (short pQteToAdd)
	{
		qte += pQteToAdd;
		
		if (qte <= 0) {
			hideElement ();
			if(qteText != null)
				qteText.gameObject.SetActive(false);
		} else {
			showElement ();
			if(qteText != null){
				if(qte == 1){
					qteText.gameObject.SetActive(false);
				} else{
					qteText.gameObject.SetActive(true);
					qteText.text = "x" + qte;
				}
			}

		}
	}

	public short getQte(){
		return qte;
	}

	public bool isPromo(){
		return promo;
	}

	/// <summary>
	/// Reads the price back by parsing the price text, so that text must hold a plain integer.
	/// </summary>
	public int getPrice(){
		return int.Parse(price.text);
	}
	public Mineral getMineral ()
	{
		if (element != null) {
			return element.GetComponent<Mineral> ();
		}
		return null;
	}

	public Molt getMolt ()
	{
		if (element != null) {
			return element.GetComponent<Molt> ();
		}
		return null;
	}

	public Gem getGem ()
	{
		if (element != null) {
			return element.GetComponent<Gem> ();
		}
		return null;
	}

	public bool isEmpty ()
	{
		return element == null;
	}

	public Transform getElement ()
	{
		return element;
	}

	public short getIndex ()
	{
		return index;
	}

	public void hideElement ()
	{
		if (element != null) {
			transform.setDisplay(false);
			element.collider2D.enabled = false;
		}
	}

	public void showElement ()
	{
		if (element != null) {
			transform.setDisplay(true);
			element.collider2D.enabled = true;
		}
	}

	public void destroyElement ()
	{
		if (element != null) {
			Destroy (element.gameObject);
			transform.setDisplay(false);
		}
	}
}
