using UnityEngine;

public class TileSpriteManager : MonoBehaviour {
	
	/// <summary>
	/// Each array is set in the inspector and read by index elsewhere.
	/// </summary>
	public Sprite[] emblemsIcon;
	public Sprite[] collectibleItemIcon;
	
	//Boost
	public Sprite[] boostIcon;

    public Sprite[] bigMessage;
	
	//Booster
	public Sprite[] booster;
	
	//Stone
	public Sprite[] stones;
	
	//Broken Molds
	public Sprite[] broken_molds;
	
	//Slot
	public Sprite[] slots;
	
	//Gems
	public Sprite[] gems;
	
	//Minerals
	public Sprite[] minerals;
	
	//Empty Molds
	public Sprite[] empty_molds;
	
	//Mold parts
	public Sprite[] molds_blade;
	public Sprite[] molds_handle;
	public Sprite[] molds_plate;
}
