using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the queue of three molds on show. molts[0] is the one being dragged, and molts[1] and
/// molts[2] wait smaller to its right. Types come from listOfWaitingMolds, which is refilled and
/// shuffled when empty.
/// </summary>
public class SlotMolds : MonoBehaviour
{
    private const short  NB_MOLDS      = 3;       //nb de moules affichés simultanément
    private const float  dragDelay     = 0.13f;   //en seconde
    private Molt[]       molts;                   //tableau de moules actuellement affichés
    public  Molt         moldPrefab;
    private bool         actionDown;
    private Game         game;                    //variable couramment utilisées -> les créer qu'une fois
    private float        nextDragMvt;          
    private List<short>  listOfWaitingMolds;

    void Awake()
    {
        // Stays hidden until one of the init overloads turns it on, so mouse events can't reach it
        // before molts exists.
        gameObject.SetActive (false);        
    }
    void Start()
    {
          game      = Camera.main.GetComponent<Game>();
    }
    /// <summary>
    /// Initializes at game launch, generates random molds to put in molts array
    /// </summary>
    public void init()
    {
        // Fills all three positions. Each generateNewMold call shifts the queue left and adds one
        // new mold at the end.
        gameObject.SetActive (true);
        molts = new Molt[NB_MOLDS];

        for(int i=0; i<NB_MOLDS; i++)
        {
            generateNewMold();
        }
    }

    /// <summary>
    /// Initializes by list of molt (use for undo or load game), if it`s not the first time that the fct is called: take the first three slots and put them in molts
    /// </summary>
    public void init(int[] pMoldsTypes)
    {
        // If molts already exists, the same three Molt objects are retyped from the first three
        // entries, so pMoldsTypes must hold at least NB_MOLDS values.
        gameObject.SetActive (true);
        if (molts != null)
        {
            for (int i = 0; i < NB_MOLDS; i++)
                molts[i].setType((short)pMoldsTypes[i]);
        }
        else        //recup des molds sauvegardés, ou chargés -> réinit de molts
        {
            // On a first call every saved type is queued in order. The three generateNewMold calls
            // then take the first three, and the rest stay waiting for later turns.
            listOfWaitingMolds = new List<short>();
            int nb = pMoldsTypes.Length;
            molts = new Molt[NB_MOLDS];

            for (int i = 0; i < nb; i++)
            {
                listOfWaitingMolds.Add((short)pMoldsTypes[i]);
            }

            for(int i=0; i<NB_MOLDS; i++)
            {
                generateNewMold();
            }
        }

    }

    public Molt[] getMolds()
    {
        return molts;
    }

    void OnMouseDown()
    {
        if (!game.gameIsPaused())       //btn actions lock pdt pause
            actionDown = true;        
    }

    void OnMouseUp()
    {
        // A slot picked during the drag is only a candidate. placeMold checks that it is free and
        // otherwise sends the mold back.
        if (game.getCurrentSlot() != null)  //if slot is selected, verif in placeMold()
        {
            placeMold();
        }
        else
        {
            goBack();
        }
        actionDown = false;
        // The slot is cleared after placeMold or goBack because both of them read it.
        game.setCurrentSlot(null);
    }

    /// <summary>
    /// Place molt sur le slot, appelle generateNewMold
    /// </summary>
    public void placeMold()
    {
        if (game.getCurrentSlot().isFree())
        {
            // The undo snapshot is taken before the mold is added to the slot, so undo restores
            // the board as it was before the drop.
            game.saveForUndo();
            game.getCurrentSlot().addElement(getCurrentMold().transform);
            //tween
            iTween.MoveTo(molts[0].gameObject, iTween.Hash("x", game.getCurrentSlot().transform.position.x, "y", game.getCurrentSlot().transform.position.y, "time", 0.3f));
            iTween.ScaleFrom(molts[0].gameObject, iTween.Hash("x", 0.8f, "y", 0.8f, "time", 0.5f, "easeType", "easeOutElastic"));
            // The placed mold moves to the "Elements" sorting layer, while molds still in the
            // queue use "FX".
            molts[0].transform.renderer.sortingLayerName = "Elements";
            game.board.reinitAllSlotsCollider();
        }
        else
            goBack();
    }
    /// <summary>
    /// Place le moule, appelle du game.updateTurn
    /// </summary>
    public void moltPlaceInBoard()
    {
        //appel ici et non dans placeMold -> required pour l'anim de placement du moule/golem : si deleted avant, on ne peut pas faire les coroutines et tweens nécessaires
        generateNewMold();
        game.updateTurn();
    }
    /// <summary>
    /// Ramène les moules à leur positions initiales dans le slotMolds
    /// </summary>
    public void goBack()
    {
        goBack(0);
    }

    public void goBack(float pDelay)
    {
        Molt moldTmp;

        moldTmp = molts[0];
        
        // The sound uses the same delay as the return tween, so the two stay in step.
        game.playSoundDelay(SoundManager.SOUND_ID.POPUP_OBJECTS, pDelay, 1.5f);
        moldTmp.transform.renderer.sortingLayerName = "FX";

        //tween
        iTween.MoveTo(moldTmp.gameObject, iTween.Hash("x", transform.position.x, "y", transform.position.y, "time", 0.5f, "delay", pDelay));

        moldTmp.GetComponent<BoxCollider2D>().enabled = false;
        moldTmp.transform.parent = transform;
        // The slot is emptied only if the mold it holds is this one, so a different mold already
        // there is left alone.
        if (game.getCurrentSlot() != null && game.getCurrentSlot().getMolt() == moldTmp)
        {
            game.getCurrentSlot().removeElement();
        }
        game.board.reinitAllSlotsCollider();
    }

    void OnMouseDrag()
    {
        if (actionDown)
        {
            Transform moltTransform = molts[0].transform;
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Raising the mold 0.7 above the pointer keeps it visible under a finger. The slot
            // raycast uses this raised point, not the pointer.
            float mouseYCorrected = mousePos.y + Constants.DRAG_Y_DECAL; //offset on mouse pos

            // z of -1 draws the dragged mold in front of the board.
            moltTransform.position = new Vector3(mousePos.x, mouseYCorrected, -1.0f);

            // The raycast runs at most once every dragDelay (0.13 s), while the mold itself
            // follows the pointer every frame.
            if (Time.time > nextDragMvt)
            {
                nextDragMvt = Time.time + dragDelay;
                RaycastHit2D target = Physics2D.Raycast(moltTransform.position, Vector2.zero, 0);

                if (target.collider != null)
                {
                    Slot slot = target.transform.GetComponent<Slot>();
                    if (slot != null)
                    {
                        game.setCurrentSlot(slot);
                    }
                    else if (target.transform.parent.GetComponent<Slot>() != null)
                    {
                        game.setCurrentSlot(target.transform.parent.GetComponent<Slot>());
                    }
                    else
                        game.setCurrentSlot(null);
                }
                else
                    game.setCurrentSlot(null); 
            }
        }
    }

    public bool isDuringADrag()
    {
        return actionDown;
    }

    public Molt getCurrentMold()
    {
        return molts[0];
    }

    private void fillListOfMolds()
    {
        // Each refill always queues one soft and one hard mold. Water is added after the tutorial,
        // and a golem mold only with skill 1 and a one-in-three roll, so a batch holds 2 to 4
        // molds.
        listOfWaitingMolds.Add(0); //soft
        listOfWaitingMolds.Add(1); //hard

        if (Blacksmith.Instance.HasDoneTuto)
        {
            listOfWaitingMolds.Add(2); //water

            if (Blacksmith.Instance.getSkillLevel((short)Constants.SKILL_ID.JEWELER) > 0) //Golem capacity
            {
                 if(UnityEngine.Random.Range(0, 3) == 0)    //one in three chance of generating one golem mould 
                    listOfWaitingMolds.Add(3);
            }
        }
          
        listOfWaitingMolds.Shuffle();
    }

    private void generateNewMold()
    {
        // Shifts left, so molts[1]→0 and molts[2]→1. A null entry is skipped, which leaves the old
        // reference in place on the first calls.
        for(int i=0; i+1<NB_MOLDS; i++)
        {
            if(molts[i+1]!=null)    //must keep initial order and decalate all, so left to right -> 2->1, 1->0
                molts[i] = molts[i+1];  
        }

        if (listOfWaitingMolds == null)
            listOfWaitingMolds = new List<short>();

        // Refills only when empty, so each shuffled batch is used up before the next is made.
        if (listOfWaitingMolds.Count <= 0)
            fillListOfMolds();

        if (listOfWaitingMolds.Count > 0)
        {
            Molt moldTmp = Instantiate(moldPrefab) as Molt;
            moldTmp.transform.parent = transform;
            // The new mold appears 2 units to the right at scale 0, and the tweens below grow and
            // slide it into place.
            moldTmp.transform.position = new Vector3(transform.position.x + 2, transform.position.y, 0);
            moldTmp.transform.localScale = new Vector3(0, 0, 0);      
            moldTmp.transform.renderer.sortingLayerName = "FX";

            moldTmp.setType(listOfWaitingMolds[0]);             //get type selon nb aléatoire selectionné


            // The new mold always takes the last position. If the list is still empty after a
            // refill, molts[2] keeps the mold it held before.
            molts[NB_MOLDS-1] = moldTmp;

            //remove
            listOfWaitingMolds.RemoveAt(0);
        }

        //tween
        if (molts[0] != null)   //position 1
        {
            // Only position 1 is shown at full scale. Positions 2 and 3 are half size and offset
            // to the right.
            iTween.MoveTo(molts[0].gameObject, iTween.Hash("x", transform.position.x, "y", transform.position.y, "time", 0.5f));
            iTween.ScaleTo(molts[0].gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.5f));
        }

        if (molts[1] != null) //position2
        {
            iTween.MoveTo(molts[1].gameObject, iTween.Hash("x", transform.position.x + 0.8f, "y", transform.position.y - 0.2f, "time", 0.5f));
            iTween.ScaleTo(molts[1].gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f));
        }

        if (molts[2] != null) //position3
        {
            iTween.MoveTo(molts[2].gameObject, iTween.Hash("x", transform.position.x + 1.3f, "y", transform.position.y - 0.2f, "time", 0.5f));
            iTween.ScaleTo(molts[2].gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.5f));
        }
    }
}
