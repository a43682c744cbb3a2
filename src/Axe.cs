/*
 * Sets up the Weapon component on the same GameObject as an axe from three slots. setParts passes
 * the slots to Weapon.setQuality, then sorts their molts into blade, handle and plate by type. The
 * setters store the piece looked up in SpriteInResourcesManager on fixed Weapon parts: blade on
 * part 1, plate on part 2, handle on part 3. The Weapon is cached in Awake, which must run before
 * any setter.
 */
using UnityEngine;

public class Axe : MonoBehaviour
{
		private Weapon weapon;

        public Axe()
        {
                
        }
        void Awake()
        {
                weapon = GetComponent<Weapon>();
        }

        public void setParts(Slot pSlot1, Slot pSlot2, Slot pSlot3)
        {
                weapon.setQuality(pSlot1,  pSlot2,  pSlot3, Constants.WEAPON_ID.AXE);
			
                // The blade search checks slot 1, then slot 2, and falls back to slot 3 without
                // checking its type.
                if (pSlot1.getMolt().getType() == Constants.MOLT_BLADE_ID)
                {
                        setBlade(pSlot1.getMolt().getNature());
						
                        // Of the two remaining slots only the earlier one is tested for the handle
                        // type. If it fails, the later slot is used as the handle without a check
                        // and the earlier one becomes the plate.
                        if (pSlot2.getMolt().getType() == Constants.MOLT_HANDLE_ID)
                        {
                                setHandle(pSlot2.getMolt().getNature());
                                setPlate(pSlot3.getMolt().getNature());
                        }
                        else
                        {
                                setHandle(pSlot3.getMolt().getNature());
                                setPlate(pSlot2.getMolt().getNature());
                        }
                }
                else if (pSlot2.getMolt().getType() == Constants.MOLT_BLADE_ID)
                {
                        setBlade(pSlot2.getMolt().getNature());
						
                        if (pSlot1.getMolt().getType() == Constants.MOLT_HANDLE_ID)
                        {
                                setHandle(pSlot1.getMolt().getNature());
                                setPlate(pSlot3.getMolt().getNature());
                        }
                        else
                        {
                                setHandle(pSlot3.getMolt().getNature());
                                setPlate(pSlot1.getMolt().getNature());
                        }
                }
                else
                {
                        // E.g. slot 1 plate, slot 2 handle, slot 3 blade: slot 3 becomes the
                        // blade, slot 1 fails the handle test, so slot 2 is the handle and slot 1
                        // the plate.
                        setBlade(pSlot3.getMolt().getNature());
						
                        if (pSlot1.getMolt().getType() == Constants.MOLT_HANDLE_ID)
                        {
                                setHandle(pSlot1.getMolt().getNature());
                                setPlate(pSlot2.getMolt().getNature());
                        }
                        else
                        {
                                setHandle(pSlot2.getMolt().getNature());
                                setPlate(pSlot1.getMolt().getNature());
                        }
                }
        }
		
        /// <summary>
        /// The arguments follow Weapon part numbers, not slot order: blade, plate, handle.
        /// </summary>
        public void setNature(short pNaturePart1, short pNaturePart2, short pNaturePart3)
        {
                setBlade(pNaturePart1);
                setPlate(pNaturePart2);
                setHandle(pNaturePart3);
        }
		
        public void setNatureForPres(short pNature)
        {
                setBlade(pNature);
                setPlate(pNature);
                setHandle(pNature);
        }
		
        public void setHandle(short pNature)
        {
                weapon.setNaturePart3(SpriteInResourcesManager.Instance.getAxeHandle(pNature), pNature);
        }

        public void setPlate(short pNature)
        {
                weapon.setNaturePart2(SpriteInResourcesManager.Instance.getAxePlate(pNature), pNature);
        }

        public void setBlade(short pNature)
        {
                weapon.setNaturePart1(SpriteInResourcesManager.Instance.getAxeBlade(pNature), pNature);
        }
}
