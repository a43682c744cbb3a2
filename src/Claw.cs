/*
 * Sets up the Weapon component on the same GameObject as a claw. setParts passes the three slots
 * to Weapon.setQuality, then, with no type check, gives slot i's molt nature to blade i on Weapon
 * part i, using pieces from SpriteInResourcesManager. setNatureForPres uses one nature for all
 * three blades.
 */
using UnityEngine;

public class Claw : MonoBehaviour
{
        private Weapon    weapon;

        public Claw ()
        {
                
        }

        void Awake()
        {
                // The Weapon is cached here, and every setter needs Awake to have run first.
                weapon = GetComponent<Weapon>(); 
        }

        public void setParts(Slot pSlot1, Slot pSlot2, Slot pSlot3)
        {
                weapon.setQuality(pSlot1,  pSlot2,  pSlot3, Constants.WEAPON_ID.CLAW);

                setNature(pSlot1.getMolt().getNature(), pSlot2.getMolt().getNature() ,pSlot3.getMolt().getNature());
        }
		
        public void setNature(short pNature1, short pNature2, short pNature3)
        {
                weapon.setNaturePart1(SpriteInResourcesManager.Instance.getClawBlade1(pNature1), pNature1);
                weapon.setNaturePart2(SpriteInResourcesManager.Instance.getClawBlade2(pNature2), pNature2);
                weapon.setNaturePart3(SpriteInResourcesManager.Instance.getClawBlade3(pNature3), pNature3);
        }
		
        public void setNatureForPres(short pNature)
        {
                setNature(pNature, pNature, pNature);
        }
}
