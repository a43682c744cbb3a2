/*
 * Sets up the Weapon component on the same GameObject as a mace from three slots. setParts passes
 * them to Weapon.setQuality and finds the handle molt. The setters store the matching piece from
 * SpriteInResourcesManager on fixed Weapon parts, the handle on part 1 and the plates on parts 2
 * and 3. The Weapon is cached in Awake.
 */
using UnityEngine;

public class Mace : MonoBehaviour
{
        private Weapon weapon;

        public Mace()
        {
                
        }

        void Awake()
        {
                weapon = GetComponent<Weapon>(); 
        }

        public void setParts(Slot pSlot1, Slot pSlot2, Slot pSlot3)
        {
                weapon.setQuality(pSlot1,  pSlot2,  pSlot3, Constants.WEAPON_ID.MACE);
			
                // Slot 1, then slot 2 is tested for the handle type, and slot 3 is the handle
                // without a check. The others keep slot order, e.g. a handle in slot 3 gives
                // plate1 from slot 1 and plate2 from slot 2.
                if (pSlot1.getMolt().getType() == Constants.MOLT_HANDLE_ID)
                {
                        setHandle(pSlot1.getMolt().getNature());
                        setPlate1(pSlot2.getMolt().getNature());
                        setPlate2(pSlot3.getMolt().getNature());
                }
                else if (pSlot2.getMolt().getType() == Constants.MOLT_HANDLE_ID)
                {
                        setHandle(pSlot2.getMolt().getNature());
                        setPlate1(pSlot1.getMolt().getNature());
                        setPlate2(pSlot3.getMolt().getNature());
                }
                else
                {
                        setHandle(pSlot3.getMolt().getNature());
                        setPlate1(pSlot1.getMolt().getNature());
                        setPlate2(pSlot2.getMolt().getNature());
                }
        }
		
        public void setNatureForPres(short pNature)
        {
                setPlate1(pNature);
                setPlate2(pNature);
                setHandle(pNature);
        }
		
        /// <summary>
        /// Argument i goes to Weapon part i, matching the part each setter writes.
        /// </summary>
        public void setNature(short pNature1, short pNature2, short pNature3)
        {
                setHandle(pNature1);
                setPlate1(pNature2);
                setPlate2(pNature3);
        }
		
        public void setHandle(short pNature)
        {
                weapon.setNaturePart1(SpriteInResourcesManager.Instance.getMaceHandle(pNature), pNature);
        }
		
        public void setPlate1(short pNature)
        {
                weapon.setNaturePart2(SpriteInResourcesManager.Instance.getMacePlate1(pNature), pNature);
        }
		
        public void setPlate2(short pNature)
        {
                weapon.setNaturePart3(SpriteInResourcesManager.Instance.getMacePlate2(pNature), pNature);
        }
}
