/*
 * Confirms a skill purchase from a skill popup: with enough skill gems it raises the skill to the
 * level shown in the popup, pays, applies that skill's in-game effect, announces it and saves;
 * otherwise it asks for more gems and opens the gem popup shortly after.
 */
using UnityEngine;

public class buttonBuySkill : MonoBehaviour
{

    public PopupSkill mPopup;
    Game game;

    void OnMouseUpAsButton()
    {
        mPopup.close();
        game = Camera.main.GetComponent<Game>();

        game.closePopup();
        // The price comes from the popup's price text, so that text must be a plain integer or
        // int.Parse throws.
        int lPrice = int.Parse(mPopup.price.text);
        short lSkillId = (short)mPopup.skillView.getId();
        if (Blacksmith.Instance.getSkillGemNumber() >= lPrice)
        {
            // Adds the gap between the shown and the owned level, e.g. owned 1 and shown 3 adds 2.
            Blacksmith.Instance.addSkillLevel(lSkillId, (short)(mPopup.getCurrentSkillShowned() - Blacksmith.Instance.getSkillLevel(lSkillId)));
            Blacksmith.Instance.setSkillGemNumber((short)(Blacksmith.Instance.getSkillGemNumber() - lPrice));
            mPopup.skillView.setLevel(Blacksmith.Instance.getSkillLevel((short)mPopup.skillView.getId()));

            // Each of these skills also updates the matching live game state; other skills need
            // nothing extra here.
            if (mPopup.skillView.getId() == (int)Constants.SKILL_ID.FIDELITY_CARD)
            {
                game.addALife();
            }
            else if (mPopup.skillView.getId() == (int)Constants.SKILL_ID.RACK)
            {
                if (game.getInventory() != null)
                {
                    game.getInventory().updateWeaponInventorySlotSize();
                }
            }
            else if (mPopup.skillView.getId() == (int)Constants.SKILL_ID.MAGICIAN)
            {
                game.board.reinitMagicSlot(false);
            }
            else if (mPopup.skillView.getId() == (int)Constants.SKILL_ID.ICE_ANVIL)
            {
                game.board.updateBoardBG((short)mPopup.skillView.getCurrentLevel());
            }
            else if (mPopup.skillView.getId() == (int)Constants.SKILL_ID.MINERAL_GUN)
            {
                game.board.mineralGun.updateDisplayFromSkill((short)mPopup.skillView.getCurrentLevel());
            }
         
            string lSkilName = LanguageManager.Instance.getStringArray("skills_names[]", mPopup.skillView.getId());
            // Skill names may hold line breaks, which are turned into spaces for the one-line
            // message.
            lSkilName = lSkilName.Replace('\n', ' ');
            game.displayTextMessage(LanguageManager.Instance.getString("skil_bought") + '\n' + lSkilName + " " + LanguageManager.Instance.getString("level") + " " + mPopup.skillView.getCurrentLevel());

			game.playSound(SoundManager.SOUND_ID.CREATE_WEAPON);

            Academy lAcademy = mPopup.skillView.transform.parent.GetComponent<Academy>();
            if (lAcademy != null)
            {
                lAcademy.unlocksSkills();
            }

            game.saveGame();
        }
        else
        {
            game.displayTextMessage(LanguageManager.Instance.getString("need_more_gem"));
            // Delayed 0.4 s through Invoke, which relies on the game field set at the top of this
            // method.
            Invoke("displayGemDelayed", 0.4f);
        }
    }

    void displayGemDelayed()
    {
        game.displayGemPopup();
    }
}
