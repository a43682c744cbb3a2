/*
 * An inventory cell that shows one element above a quantity counter. setQte drives what is seen:
 * at 0 or below, the counter and element are hidden and can't be clicked; above 0, both show and
 * the element pops in. The count itself lives in the IncrementalText, so getQte and haveAnItem
 * read it back from there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlotInventory : MonoBehaviour
{
	private Transform element;
	private short index;
	public IncrementalText quantity;

	public void init (short pIndex)
	{
		index = pIndex;
	}

	/// <summary>
	/// Quantities above QTE_MAX are clamped, so a request of QTE_MAX + 3 displays QTE_MAX.
	/// </summary>
	public void setQte (int pQte)
	{		
		if (pQte > Constants.QTE_MAX) {
			pQte = Constants.QTE_MAX;
		}
		quantity.setTextDirect (pQte);
		if (pQte <= 0) {
			quantity.gameObject.SetActive(false);
			if(element != null){
				element.collider2D.enabled = false;
			}
			hideElement();
		} else {
			quantity.gameObject.SetActive(true);
			if(element != null){
				element.renderer.enabled = true;
				element.collider2D.enabled = true;
				iTween.ScaleFrom(element.gameObject, iTween.Hash("x",0.8f,"y",0.8f,"time",0.5f,"easeType","easeOutElastic"));
			}
		}
	}

	public int getQte ()
	{
		return quantity.getValue ();
	}

	public bool haveAnItem ()
	{
		return quantity.isSuperiorToZero ();
	}

	void OnMouseUpAsButton ()
	{
		iTween.ScaleFrom(this.gameObject, iTween.Hash("x",0.8f,"y",0.8f,"time",0.5f,"easeType","easeOutElastic"));
	}

	void Start ()
	{

	}
	
	/// <summary>
	/// Attaches the element after 0.3 s, but unlike Slot it advances no turn.
	/// </summary>
	public IEnumerator WaitAndAddElement (Transform pElement)
	{
		yield return new WaitForSeconds (0.3f);
		addElement (pElement);	
		
	}

	/// <summary>
	/// Only parents the element and centres it at z -1; visibility is left to setQte.
	/// </summary>
	public void addElement (Transform pElement)
	{
		element = pElement;
		element.parent = transform;
		element.rotation = Quaternion.identity;
		element.position = new Vector3 (transform.position.x, transform.position.y, -1);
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

	public void removeElement ()
	{
		element = null;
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

	public void hideElement(){
		if (element != null) {
			element.renderer.enabled = false;
			element.collider2D.enabled = false;
		}
	}

	/// <summary>
	/// After the destroy, setQte(0) hides the counter. Because element is already null, only the
	/// counter changes.
	/// </summary>
	public void destroyElement ()
	{
		if (element != null) {
			Destroy (element.gameObject);
			element = null;
			setQte (0);
		}
	}
}
