/*
 * Sets up the Weapon component on the same GameObject as a shield blade from three slots. setParts
 * passes them to Weapon.setQuality and finds the plate molt. The setters store the piece from
 * SpriteInResourcesManager on fixed Weapon parts, the blades on parts 1 and 2 and the plate on
 * part 3. The Weapon is cached in Awake.
 */
using UnityEngine;

public class ShieldBlade : MonoBehaviour
{
		private Weapon weapon;

        public ShieldBlade()
        {
                
        }
        void Awake()
        {
                weapon = GetComponent<Weapon>(); 
        }

        public void setParts(Slot pSlot1, Slot pSlot2, Slot pSlot3)
        {
                weapon.setQuality(pSlot1,  pSlot2,  pSlot3, Constants.WEAPON_ID.SHIELDBLADE);

                // Slot 1, then slot 2 is tested for the plate type, and slot 3 is the plate
                // without a check. The two blades keep slot order, e.g. a plate in slot 1 gives
                // blade1 from slot 2 and blade2 from slot 3.
                if (pSlot1.getMolt().getType() == Constants.MOLT_PLATE_ID)
                {
                        setPlate(pSlot1.getMolt().getNature());
                        setBlade1(pSlot2.getMolt().getNature());
                        setBlade2(pSlot3.getMolt().getNature());
                }
                else if (pSlot2.getMolt().getType() == Constants.MOLT_PLATE_ID)
                {
                        setPlate(pSlot2.getMolt().getNature());
                        setBlade1(pSlot1.getMolt().getNature());
                        setBlade2(pSlot3.getMolt().getNature());
                }
                else
                {
                        setPlate(pSlot3.getMolt().getNature());
                        setBlade1(pSlot1.getMolt().getNature());
                        setBlade2(pSlot2.getMolt().getNature());
                }
        }
		
        public void setNatureForPres(short pNature)
        {
                setPlate(pNature);
                setBlade1(pNature);
                setBlade2(pNature);
        }

        /// <summary>
        /// Argument i goes to Weapon part i, so the plate nature comes last.
        /// </summary>
        public void setNature(short pNature1, short pNature2, short pNature3)
        {
                setPlate(pNature3);
                setBlade1(pNature1);
                setBlade2(pNature2);
        }
		
        public void setPlate(short pNature)
        {
                weapon.setNaturePart3(SpriteInResourcesManager.Instance.getShieldBladePlate(pNature), pNature);
        }
		
        public void setBlade1(short pNature)
        {
                weapon.setNaturePart1(SpriteInResourcesManager.Instance.getShieldBladeBlade1(pNature), pNature);
        }
		
        public void setBlade2(short pNature)
        {
                weapon.setNaturePart2(SpriteInResourcesManager.Instance.getShieldBladeBlade2(pNature), pNature);
        }
}
