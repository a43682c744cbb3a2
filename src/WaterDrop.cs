/*
 * A water drop element: init sets id 102 and its localized name and description.
 */
using UnityEngine;

public class WaterDrop : Element
{
		public WaterDrop()
		{
				
		}
		
		public void init()
		{
				mItemId    = 102;
				mName      = LanguageManager.Instance.getString("waterDrop_name");
				mDescription = LanguageManager.Instance.getString("waterDrop_description");
		}

}
