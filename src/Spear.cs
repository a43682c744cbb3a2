/*
 * Sets up the Weapon component on the same GameObject as a spear from three slots. setParts passes
 * them to Weapon.setQuality and finds the blade molt. The setters store the piece from
 * SpriteInResourcesManager on fixed Weapon parts, the blade on part 1 and the handles on parts 2
 * and 3. The Weapon is cached in Awake.
 */
using UnityEngine;

public class Spear : MonoBehaviour
{
		private Weapon weapon;

        public Spear()
        {
                
        }
        void Awake()
        {
                weapon = GetComponent<Weapon>(); 
        }

        public void setParts(Slot pSlot1, Slot pSlot2, Slot pSlot3)
        {
                weapon.setQuality(pSlot1,  pSlot2,  pSlot3, Constants.WEAPON_ID.SPEAR);

                // Slot 1, then slot 2 is tested for the blade type, and slot 3 is the blade
                // without a check. The handles keep slot order, e.g. a blade in slot 3 gives
                // handle1 from slot 1 and handle2 from slot 2.
                if (pSlot1.getMolt().getType() == Constants.MOLT_BLADE_ID)
                {
                        setBlade(pSlot1.getMolt().getNature());
                        setHandle1(pSlot2.getMolt().getNature());
                        setHandle2(pSlot3.getMolt().getNature());
                }
                else if (pSlot2.getMolt().getType() == Constants.MOLT_BLADE_ID)
                {
                        setBlade(pSlot2.getMolt().getNature());
                        setHandle1(pSlot1.getMolt().getNature());
                        setHandle2(pSlot3.getMolt().getNature());
                }
                else
                {
                        setBlade(pSlot3.getMolt().getNature());
                        setHandle1(pSlot1.getMolt().getNature());
                        setHandle2(pSlot2.getMolt().getNature());
                }
        }
		
        public void setNatureForPres(short pNature)
        {
                setHandle1(pNature);
                setHandle2(pNature);
                setBlade(pNature);
        }
		
        /// <summary>
        /// Argument i goes to Weapon part i, so the blade nature comes first.
        /// </summary>
        public void setNature(short pNature1, short pNature2, short pNature3)
        {
                setHandle1(pNature2);
                setHandle2(pNature3);
                setBlade(pNature1);
        }
		
        public void setHandle1(short pNature)
        {
                weapon.setNaturePart2(SpriteInResourcesManager.Instance.getSpearHandle1(pNature), pNature);
        }

        public void setHandle2(short pNature)
        {
                weapon.setNaturePart3(SpriteInResourcesManager.Instance.getSpearHandle2(pNature), pNature);
        }

        public void setBlade(short pNature)
        {
                weapon.setNaturePart1(SpriteInResourcesManager.Instance.getSpearBlade(pNature), pNature);
        }
}
