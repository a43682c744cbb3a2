/*
 * Sets up the Weapon component on the same GameObject as a sword from three slots. setParts passes
 * them to Weapon.setQuality and finds the handle molt. The setters store the piece from
 * SpriteInResourcesManager on fixed Weapon parts, the blades on parts 1 and 2 and the handle on
 * part 3. The Weapon is cached in Awake.
 */
using UnityEngine;

public class Sword : MonoBehaviour
{
        private Weapon weapon;

        public Sword()
        {
                
        }
        void Awake()
        {
                weapon = GetComponent<Weapon>();
        }

        public void setParts(Slot pSlot1, Slot pSlot2, Slot pSlot3)
        {
                weapon.setQuality(pSlot1, pSlot2, pSlot3, Constants.WEAPON_ID.SWORD);

                // Slot 1, then slot 2 is tested for the handle type, and slot 3 is the handle
                // without a check. The blades keep slot order, e.g. a handle in slot 1 gives
                // blade1 from slot 2 and blade2 from slot 3.
                if (pSlot1.getMolt().getType() == Constants.MOLT_HANDLE_ID)
                {
                        setHandle(pSlot1.getMolt().getNature());
                        setBlade1(pSlot2.getMolt().getNature());
                        setBlade2(pSlot3.getMolt().getNature());
                }
                else if (pSlot2.getMolt().getType() == Constants.MOLT_HANDLE_ID)
                {
                        setHandle(pSlot2.getMolt().getNature());
                        setBlade1(pSlot1.getMolt().getNature());
                        setBlade2(pSlot3.getMolt().getNature());
                }
                else
                {
                        setHandle(pSlot3.getMolt().getNature());
                        setBlade1(pSlot1.getMolt().getNature());
                        setBlade2(pSlot2.getMolt().getNature());
                }
        }
		
        public void setNatureForPres(short pNature)
        {
                setHandle(pNature);
                setBlade1(pNature);
                setBlade2(pNature);
        }

        /// <summary>
        /// Argument i goes to Weapon part i, so the handle nature comes last.
        /// </summary>
        public void setNature(short pNature1, short pNature2, short pNature3)
        {
                setHandle(pNature3);
                setBlade1(pNature1);
                setBlade2(pNature2);
        }
		
        public void setHandle(short pNature)
        {
                weapon.setNaturePart3(SpriteInResourcesManager.Instance.getSwordHandle(pNature), pNature);
        }

        public void setBlade1(short pNature)
        {
                weapon.setNaturePart1(SpriteInResourcesManager.Instance.getSwordBlade1(pNature), pNature);
        }

        public void setBlade2(short pNature)
        {
                weapon.setNaturePart2(SpriteInResourcesManager.Instance.getSwordBlade2(pNature), pNature);
        }
}
