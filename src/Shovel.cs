/*
 * Sets up the Weapon component on the same GameObject as a shovel from three slots. setParts
 * passes them to Weapon.setQuality and finds the plate molt. The setters store the piece from
 * SpriteInResourcesManager on fixed Weapon parts, the plate on part 1 and the handles on parts 2
 * and 3. The Weapon is cached in Awake.
 */
using UnityEngine;

public class Shovel : MonoBehaviour
{
        private Weapon weapon;

        public Shovel()
        {
                
        }

        void Awake()
        {
                weapon = GetComponent<Weapon>(); 
        }

        public void setParts(Slot pSlot1, Slot pSlot2, Slot pSlot3)
        {
                weapon.setQuality(pSlot1,  pSlot2,  pSlot3, Constants.WEAPON_ID.SHOVEL);

                // Slot 1, then slot 2 is tested for the plate type, and slot 3 is the plate
                // without a check. The handles keep slot order, e.g. a plate in slot 2 gives
                // handle1 from slot 1 and handle2 from slot 3.
                if (pSlot1.getMolt().getType() == Constants.MOLT_PLATE_ID)
                {
                        setPlate(pSlot1.getMolt().getNature());
                        setHandle1(pSlot2.getMolt().getNature());
                        setHandle2(pSlot3.getMolt().getNature());
                }
                else if (pSlot2.getMolt().getType() == Constants.MOLT_PLATE_ID)
                {
                        setPlate(pSlot2.getMolt().getNature());
                        setHandle1(pSlot1.getMolt().getNature());
                        setHandle2(pSlot3.getMolt().getNature());
                }
                else
                {
                        setPlate(pSlot3.getMolt().getNature());
                        setHandle1(pSlot1.getMolt().getNature());
                        setHandle2(pSlot2.getMolt().getNature());
                }
        }
		
        public void setNatureForPres(short pNature)
        {
                setHandle1(pNature);
                setHandle2(pNature);
                setPlate(pNature);
        }
		
        /// <summary>
        /// Argument i goes to Weapon part i, so the plate nature comes first.
        /// </summary>
        public void setNature(short pNature1, short pNature2, short pNature3)
        {
                setHandle1(pNature2);
                setHandle2(pNature3);
                setPlate(pNature1);
        }
		
        public void setHandle1(short pNature)
        {
                weapon.setNaturePart2(SpriteInResourcesManager.Instance.getShovelHandle1(pNature), pNature);
        }

        public void setHandle2(short pNature)
        {
                weapon.setNaturePart3(SpriteInResourcesManager.Instance.getShovelHandle2(pNature), pNature);
        }

        public void setPlate(short pNature)
        {
                weapon.setNaturePart1(SpriteInResourcesManager.Instance.getShovelPlate(pNature), pNature);
        }
}
