/*
 * Sets up the Weapon component on the same GameObject as a shield. setParts passes the three slots
 * to Weapon.setQuality and, with no type check, gives slot i's molt nature to plate i on Weapon
 * part i.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
		private Weapon weapon;

        public Shield()
        {
                
        }
        void Awake()
        {
                weapon = GetComponent<Weapon>(); 
        }

        public void setParts(Slot pSlot1, Slot pSlot2, Slot pSlot3)
        {
                weapon.setQuality(pSlot1,  pSlot2,  pSlot3, Constants.WEAPON_ID.SHIELD);

                setNature(pSlot1.getMolt().getNature(), pSlot2.getMolt().getNature(), pSlot3.getMolt().getNature());
        }

        public void setNature(short pNature1, short pNature2, short pNature3)
        {
                weapon.setNaturePart1(SpriteInResourcesManager.Instance.getShieldPlate1(pNature1), pNature1);
                weapon.setNaturePart2(SpriteInResourcesManager.Instance.getShieldPlate2(pNature2), pNature2);
                weapon.setNaturePart3(SpriteInResourcesManager.Instance.getShieldPlate3(pNature3), pNature3);
        }

        /// <summary>
        /// Sets all three plates to one nature, through the same part mapping as setNature.
        /// </summary>
        public void setNatureForPres(short pNature)
        {
                setNature(pNature, pNature, pNature);
        }
}
