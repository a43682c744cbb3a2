/*
 * Holds a snow sprite and a rate, and startSnow and stopSnow do nothing.
 */
using UnityEngine;

public class SnowParticle : MonoBehaviour
{

		public SpriteRenderer snowSprite;
		public float rate;

		public void startSnow ()
		{
		}

		public void stopSnow ()
		{

		}

		void createSnowPrefab ()
		{
				
		}
}
