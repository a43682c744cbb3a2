using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Adventurer quest patterns keyed by id as a string; loaded once on first access.
/// </summary>
public class AdventurerQuestsPatternDataBase
{
    #region Singleton
    // ---------- Singleton ----------
    private static readonly AdventurerQuestsPatternDataBase instance;
    // -------------------------------

    static AdventurerQuestsPatternDataBase() // constructeur static
    {
        instance = new AdventurerQuestsPatternDataBase();
    }
    private AdventurerQuestsPatternDataBase()
    {
        adventurerQuestCarac = TextUtilsTQ.getDataFromTable("AdventurerQuestsPatternData");
    }

    public static AdventurerQuestsPatternDataBase Instance // ici je ne donne pas un acces direct mais via une methode
    {
        get
        {
            return instance;
        }
    }
    #endregion

    public Dictionary<string, string[]> adventurerQuestCarac;

    //Permet de récupérer le tableau lié avec l'id de l'aventurier
    public string[] getAdventurerQuestsDataValue(int pId)
    {
        string[] lToReturn;
        adventurerQuestCarac.TryGetValue(pId.ToString(), out lToReturn);
        return lToReturn;
    }

    public int getNbAdventurerQuest()
    {
        return adventurerQuestCarac.Count;
    }
}
