/*
 * Pages through the legendary weapons in the statistics screen, ten slots per page. Fully unlocked
 * weapons fill the slots first, then partially unlocked ones appear as unknown buttons. Both lists
 * are read once in Awake, and their combined size sets the page count, capped at four. displayPage
 * destroys what the previous page spawned and refills weaponPositions. findPageOfWeapon walks
 * forward from a given page until it finds the unknown button for a weapon id.
 */
using UnityEngine;
using System.Collections.Generic;

public class LegendaryWeapons : StatView
{
    public Transform[] weaponPositions;

    public buttonStatPagination buttonNavPrec;
    public buttonStatPagination buttonNavNext;

    public buttonLegentaryUnknown buttonLegendaryUnknownPrefab;

    private List<GameObject> listOfWeaponDisplayed;
    private List<buttonLegentaryUnknown> listOfButtonLegentaryUnknownDisplayed;

    private List<short> listOfLegendaryWeaponUnlocked;
    private List<short> listOfLegendaryWeaponUnlockedPartialy;

    /// <summary>
    /// Recomputed in Awake from the weapon count: 0-10 gives 1 page, 11-20 gives 2, 21-30 gives 3,
    /// anything above gives 4. Items past the fortieth are therefore never reached.
    /// </summary>
    private short NB_PAGE = 4;
    private short currentPage = 1;
    private short NB_WEAPONS_PER_PAGE = 10;

    void Awake()
    {
        listOfWeaponDisplayed = new List<GameObject>();

        listOfLegendaryWeaponUnlocked = Blacksmith.Instance.getListOfLegendaryWeaponUnlocked();
        listOfLegendaryWeaponUnlockedPartialy = Blacksmith.Instance.getListOfLegendaryWeaponUnlockedPartialy();
        
        int nb = listOfLegendaryWeaponUnlocked.Count + listOfLegendaryWeaponUnlockedPartialy.Count;

        if (nb <= 10)
            NB_PAGE = 1;
        else if (nb <= 20)
            NB_PAGE = 2;
        else if (nb <= 30)
            NB_PAGE = 3;
        else
            NB_PAGE = 4;

        displayPage(1);
    }

    /// <summary>
    /// Each page it tries is actually displayed. On success the view is left on the page holding
    /// the button, which is re-initialised with the id. If no page up to NB_PAGE holds it, null is
    /// returned and the last page tried stays on screen.
    /// </summary>
    public buttonLegentaryUnknown findPageOfWeapon(int pPage, short pWeaponId)
    {
        if (pPage <= NB_PAGE)
        {
            displayPage(pPage);
            buttonLegentaryUnknown buttonWeapon = null;
            foreach (buttonLegentaryUnknown button in listOfButtonLegentaryUnknownDisplayed)
            {
                if (button.getLegendaryId() == pWeaponId && buttonWeapon == null)
                {
                    buttonWeapon = button;
                    buttonWeapon.init(pWeaponId);
                    return buttonWeapon;
                }
            }

            // Recurses one page forward; the depth is bounded by NB_PAGE.
            return findPageOfWeapon(pPage + 1, pWeaponId);
        }

        return null;
    }

    public void displayPage(int pPage)
    {
        currentPage = (short)pPage;
        // clean up last page
        if (listOfWeaponDisplayed != null)
        {
            foreach (GameObject weapon in listOfWeaponDisplayed)
            {
                // Destroys both the reparented weapons and the unknown buttons from the previous
                // page, since both were added to this list.
                Destroy(weapon);
            }
            listOfWeaponDisplayed.Clear();
        }
        else
        {
            listOfWeaponDisplayed = new List<GameObject>();
        }

        // Rebuilt for each page so findPageOfWeapon only searches the buttons of the page just
        // shown.
        listOfButtonLegentaryUnknownDisplayed = new List<buttonLegentaryUnknown>();

        short pageStart;
        short pageEnd = (short)(pPage * NB_WEAPONS_PER_PAGE);

        // All ten positions are hidden first and only the filled ones are re-enabled, so a short
        // last page leaves its trailing positions hidden; weaponPositions needs at least ten
        // entries.
        for (short i = 0; i < NB_WEAPONS_PER_PAGE; i++)
        {
            weaponPositions[i].gameObject.SetActive(false);
        }

        // show unlocked
        short nbLegendaryUnlocked = (short)listOfLegendaryWeaponUnlocked.Count;

        // slot counts across all pages, while slot - pageStart gives the position on this page,
        // from 0 to 9.
        pageStart = (short)((pPage - 1) * NB_WEAPONS_PER_PAGE);

        short slot = pageStart;
        for (; slot < pageEnd && slot < nbLegendaryUnlocked; slot++)
        {
            Weapon legendary = LegendaryWeaponDataBase.Instance.getWeaponFromLegendaryId(listOfLegendaryWeaponUnlocked[slot]);
            // Reparented under this view and recorded so the next displayPage destroys it.
            legendary.transform.parent = transform;
            weaponPositions[slot - pageStart].gameObject.SetActive(true);
            legendary.transform.position = weaponPositions[slot - pageStart].position;
            iTween.PunchScale(legendary.gameObject, iTween.Hash(new object[]
            {
                "amount", new Vector3(0.2f, 0.2f, 0),
                "time", 0.5f,
            }));
            listOfWeaponDisplayed.Add(legendary.gameObject);
        }

        // show unlocked Partialy
        int nbLegendaryUnlockedPatialy = listOfLegendaryWeaponUnlockedPartialy.Count;
        // Partial weapons continue the same slot counter after the unlocked ones, starting past
        // the partial items earlier pages held. With 13 unlocked and 5 partial, page 2 has
        // pageStart 10, shows unlocked 10-12 in positions 0-2, then partial 0-4 in positions 3-7.
        for (int i = getNbWeaponUnknowDisplayedBefore(pPage); i < nbLegendaryUnlockedPatialy && slot < pageEnd; slot++,i++)
        {
            buttonLegentaryUnknown temp = Instantiate(buttonLegendaryUnknownPrefab) as buttonLegentaryUnknown;
            temp.transform.parent = transform;
            weaponPositions[slot - pageStart].gameObject.SetActive(true);
            temp.transform.position = weaponPositions[slot - pageStart].position;
            temp.init(listOfLegendaryWeaponUnlockedPartialy[i]);
            iTween.PunchScale(temp.gameObject, iTween.Hash(new object[]
            {
                "amount", new Vector3(0.2f, 0.2f, 0),
                "time", 0.5f,
            }));
            listOfWeaponDisplayed.Add(temp.gameObject);
            listOfButtonLegentaryUnknownDisplayed.Add(temp);
        }


        // Visibility follows currentPage, which is set from pPage at the top, so direct calls from
        // findPageOfWeapon update the buttons too.
        buttonNavNext.gameObject.SetActive(currentPage < NB_PAGE);
        buttonNavPrec.gameObject.SetActive(currentPage > 1);

    }

    private int getNbWeaponUnknowDisplayedBefore(int pPage)
    {
        int nbLegendaryUnlocked = listOfLegendaryWeaponUnlocked.Count;
        short pageStart = (short)((pPage - 1) * NB_WEAPONS_PER_PAGE);
        // The slots before this page, minus the unlocked weapons, is how many partial items
        // earlier pages held; a negative result means they held only unlocked ones. With 13
        // unlocked, page 3 gives 20 - 13 = 7.
        int nb = pageStart - nbLegendaryUnlocked;
        if (nb < 0)
            return 0;
        return nb;
    }

    public override void gotoPrev()
    {
        if (currentPage > 1)
        {
            currentPage--;
            displayPage(currentPage);
        }

    }

    public override void gotoNext()
    {
        if (currentPage < NB_PAGE)
        {
            currentPage++;
            displayPage(currentPage);
        }

    }
}
