/*
 * Sets up the Weapon component on the same GameObject as armor from three slots: setParts passes
 * the slots to Weapon.setQuality, then decides which slot's molt is the blade. Each setter looks
 * up the piece for a nature in SpriteInResourcesManager and stores it on a fixed Weapon part, the
 * blade on part 1 and the plates on parts 2 and 3. Every method goes through the weapon cached in
 * Awake.
 */
using UnityEngine;

public class Armor : MonoBehaviour
{
        private Weapon weapon;

        public Armor()
        {
                
        }
        void Awake()
        {
                weapon = GetComponent<Weapon>(); 
        }

        public void setParts(Slot pSlot1, Slot pSlot2, Slot pSlot3)
        {
                weapon.setQuality(pSlot1,  pSlot2,  pSlot3, Constants.WEAPON_ID.ARMOR);
			
                // The first slot whose molt has the blade type wins, and slot 3 is used as the
                // blade without a check. The other two keep slot order, e.g. a blade in slot 2
                // gives plate1 from slot 1 and plate2 from slot 3.
                if (pSlot1.getMolt().getType() == Constants.MOLT_BLADE_ID)
                {
                        setBlade(pSlot1.getMolt().getNature());
                        setPlate1(pSlot2.getMolt().getNature());
                        setPlate2(pSlot3.getMolt().getNature());
                }
                else if (pSlot2.getMolt().getType() == Constants.MOLT_BLADE_ID)
                {
                        setBlade(pSlot2.getMolt().getNature());
                        setPlate1(pSlot1.getMolt().getNature());
                        setPlate2(pSlot3.getMolt().getNature());
                }
                else
                {
                        setBlade(pSlot3.getMolt().getNature());
                        setPlate1(pSlot1.getMolt().getNature());
                        setPlate2(pSlot2.getMolt().getNature());
                }
        }
		
        public void setNatureForPres(short pNature)
        {
                setBlade(pNature);
                setPlate1(pNature);
                setPlate2(pNature);
        }

        public void setNature(short pNature1, short pNature2, short pNature3)
        {
                setBlade(pNature1);
                setPlate1(pNature2);
                setPlate2(pNature3);
        }

        public void setBlade(short pNature)
        {
                weapon.setNaturePart1(SpriteInResourcesManager.Instance.getArmorBlade(pNature), pNature);
        }
		
        public void setPlate1(short pNature)
        {
                weapon.setNaturePart2(SpriteInResourcesManager.Instance.getArmorPlate1(pNature), pNature);
        }
		
        public void setPlate2(short pNature)
        {
                weapon.setNaturePart3(SpriteInResourcesManager.Instance.getArmorPlate2(pNature), pNature);
        }
}
