using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Adventurer quest rows keyed by id as a string; loaded once on first access through the static
/// constructor.
/// </summary>
public class AdventurerQuestsDataBase
{
    #region Singleton

    // ---------- Singleton ----------
    private static readonly AdventurerQuestsDataBase instance;
    // -------------------------------

    static AdventurerQuestsDataBase() // constructeur static
    {
        instance = new AdventurerQuestsDataBase();
    }
    private AdventurerQuestsDataBase()
    {
        adventurerQuestCarac = TextUtilsTQ.getDataFromTable("AdventurerQuestsData");
    }
    
    public static AdventurerQuestsDataBase Instance // ici je ne donne pas un acces direct mais via une methode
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

    // Donne tous les ids d'aventurier ayant le même event id 
    public List<int> getListOfEventForId(int pId)
    {
        string[] lRow;
        List<int> lIds = new List<int>();
        foreach (KeyValuePair<string, string[]> pair in adventurerQuestCarac)
        {
            adventurerQuestCarac.TryGetValue(pair.Key, out lRow);
            if(pId == int.Parse(lRow[3]))
            {
              lIds.Add(int.Parse(pair.Key));
            }
        }
        return lIds;
    }
}
