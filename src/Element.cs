/*
 * Base component for items, holding id, nature, quality, magic, gem and a for-sale flag.
 * getJSONNode writes these fields out, and createElement rebuilds an item from such a node through
 * ItemManager. It restores magic, gem and quality, and restores nature only for molds. Magic is
 * shown by a particle system that is created on the first positive addMagic and scaled with the
 * total. Mouse events open the item popup and, during a drag, report the slot under the pointer to
 * Game.
 */
using UnityEngine;
using SimpleJSON;

public class Element : MonoBehaviour
{
	protected short nature;

	protected string mName			=	string.Empty;
	protected string mDescription	=	string.Empty;

	protected short mItemId;
	protected short mMagic;
	protected short mGem;
	protected short mQuality;
	protected bool	mIsForSale;

	private ParticleSystem	particleMagic;

	/// <summary>
	/// Assigned in Start; both mouse handlers depend on it.
	/// </summary>
	protected Game game ;
	
	
	void Start ()
	{
		game			=	Camera.main.GetComponent<Game>(); 
	}
	
	
	public void setId (short pItemId)
	{
		mItemId = pItemId;
	}
	
	
	public short getId ()
	{
		return mItemId;
	}
	
	
	public short getNature ()
	{
		return nature;
	}
	
	public void setNature(short pNature)
	{
		nature = pNature;
	}
	
	
	public short getMagic ()
	{
		return mMagic;
	}
	
	public short getGem ()
	{
		return mGem;
	}
	
	public string getName ()
	{
		return mName;
	}
	
	public string getDescription ()
	{
		return mDescription;
	}
	
	
	public short getQuality ()
	{
		return mQuality;
	}
	
	public void setQuality (short pQuality)
	{
		mQuality = pQuality;
	}
	public void setIsForSale (bool pValue)
	{
		mIsForSale = pValue;
	}
	
	public bool isForSale ()
	{
		return mIsForSale;
	}
	public void addGem (short pGem)
	{
		mGem += pGem;
	}
	public void setGem (short pGem)
	{
		mGem = pGem;
	}
	
	
	public JSONNode getJSONNode ()
	{
		JSONNode lReturn = JSON.Parse ("{}");
		
		// type is written as a constant 1, and the name is not stored; createElement reads only
		// id, magic, gem, nat and qlty.
		lReturn["type"].AsInt 			= 1;
		lReturn["id"].AsInt				= getId ();
		
		lReturn["qlty"].AsInt			= getQuality ();
		
		lReturn["nat"].AsInt			= getNature ();
		
		lReturn["magic"].AsInt 			= getMagic ();
		
		lReturn["gem"].AsInt 			= getGem ();
		
		
		return lReturn;
	}
	
	
	public static Element createElement (JSONNode pJsonNode)
	{
		
		
		Element pElement					=	Camera.main.GetComponent<ItemManager>().getNewItem(pJsonNode["id"].AsInt);
		
		// addMagic adds to whatever magic the new item already has, and it ignores a value of 0 or
		// below.
		pElement.addMagic((short)pJsonNode["magic"].AsInt);
		pElement.setGem((short)pJsonNode["gem"].AsInt);
		
		// Only items that carry a Molt component take their nature from the node.
		if(pElement.GetComponent<Molt>() != null){
			
			pElement.GetComponent<Molt>().setNature((short)pJsonNode["nat"].AsInt);
			
		}
		

		pElement.setQuality((short)pJsonNode["qlty"].AsInt);

		
		return pElement;
	}
	
	
	public void addMagic (short pMagic)
	{
		// The effect is created on the first positive amount and parented to the item so that it
		// follows it. Its scale is 0.1 per point of magic; for example, magic 5 gives 0.5.
		if (pMagic > 0) {
			if (particleMagic == null) {
				particleMagic = Instantiate (Camera.main.GetComponent<Game>().board.magicParticleSystem, transform.position, Camera.main.GetComponent<Game>().board.magicParticleSystem.transform.rotation)
					as ParticleSystem;
				particleMagic.transform.parent	=	transform;
				particleMagic.startLifetime 	= 1;
			}
			
			mMagic += pMagic;
			particleMagic.transform.localScale	=	new Vector3(mMagic*0.1f,mMagic*0.1f,1f);
		}
		
	}
	
	public void setMagic (short pMagic)
	{
		mMagic = pMagic;
		
		// The particle object is destroyed once magic is set to 0 or less.
		if (pMagic <= 0 && particleMagic != null) {
			Destroy (particleMagic.gameObject);
		}
	}
	
	public bool isAStone ()
	{
		// Ids 10 to 17, both ends included, count as stones.
		return (getId () >= 10 && getId () <= 17);
	}
	
	void OnMouseUpAsButton ()
	{
		game.displayItemPopup (this);
	}
	
	void OnMouseEnter ()
	{
		// While a drag is under way, entering an item that sits in a Slot makes that slot the
		// current one.
		if (game.board.isDuringDrag () && transform.parent != null && transform.parent.GetComponent <Slot> () != null) {
			game.setCurrentSlot (transform.parent.GetComponent <Slot> ());
		}
	}
}
