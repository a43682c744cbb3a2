/*
 * Holds the player levels that unlock village features and maps a tutorial state to the board
 * slots the player may use. activeSlotsBoardForState builds a list of slot indices for the state.
 * activeSlots then sets every slot's IsActive to whether its index is in that list, so unlisted
 * slots are switched off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class TutorialManager
{
    public enum TUTO_STATE
    {
        LOST_LIFE_POP_POP_UP = 14,
    }

    /// <summary>
    /// Minimum player level per feature; Village.displayButtons compares several of these with
    /// &gt;=, so level 3 shows the academy, shop and bank but not stats.
    /// </summary>
    public static short LEVEL_FOR_UNLOCK_ACADEMY = 2;
    public static short LEVEL_FOR_UNLOCK_SHOP = 3;
    public static short LEVEL_FOR_UNLOCK_BANK = 3;
    public static short LEVEL_FOR_UNLOCK_PUB = 3;
    public static short LEVEL_FOR_UNLOCK_STAT = 4;
    public static short LEVEL_FOR_UNLOCK_MAGIC = 5;
    public static short LEVEL_FOR_UNLOCK_GEM = 7;
    public static short LEVEL_FOR_UNLOCK_QUEST = 6;
    public static short LEVEL_FOR_UNLOCK_BET = 7;
    public static short LEVEL_FOR_UNLOCK_KOREK = 10;

    public static void activeSlotsBoardForState(int pState, ref Board pBoard)
    {
        List<int> allSlotsActives = new List<int>();

        switch (pState)
        {
            case 0: // game didn't begin
                break;
            case 1: // game just begin
                allSlotsActives.Add(14);
                allSlotsActives.Add(15);
                break;
            case 2: // first coins play
                allSlotsActives.Add(14);
                allSlotsActives.Add(15);

                break;
            // For state 3, slots 9, 14 and 15 stay active and every other slot on the board goes
            // inactive.
            case 3:
                allSlotsActives.Add(14);
                allSlotsActives.Add(15);
                allSlotsActives.Add(9);

                break;
            case 4:
                allSlotsActives.Add(14);
                allSlotsActives.Add(16);
                allSlotsActives.Add(9);

                break;
            case 5:
                allSlotsActives.Add(14); 
                allSlotsActives.Add(15);
                allSlotsActives.Add(16);
                allSlotsActives.Add(9);
                break;

            case 6:
                allSlotsActives.Add(7);
                allSlotsActives.Add(13);
                break;

            case 7:
                allSlotsActives.Add(8);
                break;

            // These states leave the list empty, so every slot is deactivated; state 14 is the
            // value of TUTO_STATE.LOST_LIFE_POP_POP_UP.
            case 8:
            case 9:
            case 10:
            case 12:
            case 13:
            case 14:
            case 16:
            case 19:
                break;

            // Any state not listed, such as 11, 15 or anything above 19, activates every slot on
            // the board.
            default:
                allSlotsActives.AddRange(Enumerable.ToArray(Enumerable.Range(0, pBoard.getNumberOfSlots())));
                break;
        }

        activeSlots(ref allSlotsActives, ref pBoard);
    }

    private static void activeSlots(ref List<int> pListOfSlots, ref Board pBoard)
    {
        int nbSlotsOnBoard = pBoard.getNumberOfSlots();

        Slot slot;
        for (int i = 0; i < nbSlotsOnBoard; i++)
        {
            slot = pBoard.getSlot((short)i);
            // Each slot's flag is overwritten rather than combined with its previous value.
            slot.IsActive = pListOfSlots.Contains(i);
        }
    }
}
