/*
 * Shows one hero per page in the statistics screen, paging through the session's NPC prefabs from
 * index 2 to the last one. Each page replaces the previously spawned NPC with a fresh instance
 * placed at npcPosition. It then fills the name, story and satisfaction icon, or masks them when
 * the blacksmith has not met that NPC yet. gotoPrev and gotoNext move currentPage within that
 * range and redisplay it.
 */
using UnityEngine;

public class HerosStatView : StatView
{
    /// <summary>
    /// Prefab indices below this are never shown; it is both the first page and the offset into the
    /// story text array.
    /// </summary>
    private const short heros_index = 2;

    public Transform npcPosition;

    public TextMesh nameText;
    public TextMesh description;

    public SpriteRenderer statisIcon;
    public Sprite[] allStatisIcons;

    public buttonStatPagination buttonNavPrec;
    public buttonStatPagination buttonNavNext;

    private Npc npcDisplayed;
    private Game game;

    private short npc_number;

    /// <summary>
    /// Starts on the first page, so the button visibility computed by the first displayPage call in
    /// Start matches the page shown.
    /// </summary>
    private short currentPage = heros_index;

	void Start ()
    {
        game = Camera.main.GetComponent<Game>();
        npc_number = (short)game.session.npcPrefabs.Length;
        displayPage(heros_index, 1);
    }

    private void displayPage(short pPage, short pDirection)
    {
        if(npcDisplayed != null)
        {
            // Keeps a single NPC instance under this view at a time.
            Destroy(npcDisplayed.gameObject);
        }
        
        npcDisplayed = Instantiate(game.session.npcPrefabs[pPage]) as Npc;
        npcDisplayed.transform.parent = transform;
        npcDisplayed.transform.position = npcPosition.position;

        iTween.ScaleFrom(npcDisplayed.gameObject, iTween.Hash(new object[]
        {
            "y", 0.8f,
            "time", 0.4f,
            "easeType", "easeOutBack",
        }));
        
        if(!Blacksmith.Instance.hasMeetThisNpc(pPage))
        {
            nameText.text = "???";
            description.text = "???";
            // Unmet heroes appear as a black silhouette with hidden name and story.
            npcDisplayed.colorAllSprites(Color.black);
            statisIcon.gameObject.SetActive(false);
        }
        else
        {
            nameText.text = LanguageManager.Instance.getStringArray("heros_names[]", pPage);            
            // Stories are indexed from the first hero, so prefab 2 reads story 0, while names use
            // the prefab index directly; formatString wraps the text with the arguments 230 and 4.
            description.text = TextUtilsTQ.formatString(LanguageManager.Instance.getStringArray("heros_story[]", pPage-heros_index), 230, 4);
            statisIcon.gameObject.SetActive(!npcDisplayed.isAdventurer);
            statisIcon.sprite = allStatisIcons[Blacksmith.Instance.getNbNpcSatisfied(pPage)];
            // More than four satisfied visits, or any adventurer, plays the good animation; a
            // non-adventurer with 3 satisfied visits plays bad.
            if(Blacksmith.Instance.getNbNpcSatisfied(pPage) > 4 || npcDisplayed.isAdventurer )
            {
                npcDisplayed.playAnim("good");
            }
            else
            {
                npcDisplayed.playAnim("bad");
            }
        }

        // buttons
        buttonNavNext.gameObject.SetActive(currentPage < (npc_number - 1));
        buttonNavPrec.gameObject.SetActive(currentPage > heros_index);

    }

    public override void gotoPrev()
    {
        if (currentPage > heros_index)
        {
            currentPage--;
            displayPage(currentPage, -1);
        }

    }

    public override void gotoNext()
    {
        if (currentPage < (npc_number - 1))
        {
            currentPage++;
            displayPage(currentPage, 0);
        }
    }

}
