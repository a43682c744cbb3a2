using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hero rows keyed by id as a string; loaded once on first access.
/// </summary>
public class HerosDataBase
{
    #region Singleton   

    // ---------- Singleton ----------
    private static readonly HerosDataBase instance;
    // -------------------------------

    static HerosDataBase() // constructeur static
    {
        instance = new HerosDataBase();
    }
    private HerosDataBase()
    {
        herosCarac = TextUtilsTQ.getDataFromTable("HerosData");
    }

    public static HerosDataBase Instance // ici je ne donne pas un acces direct mais via une methode
    {
        get
        {
            return instance;
        }
    }
    #endregion

    public Dictionary<string, string[]> herosCarac;

    /// <summary>
    /// An unknown id leaves the row null and indexing it throws; pIndex must be inside the row.
    /// </summary>
    public string getHerosDataValueFromIndex(int pId,int pIndex)
    {
        string[] lToReturn;
        herosCarac.TryGetValue(pId.ToString(), out lToReturn);
        return lToReturn[pIndex];
    }
    
    //Permet de connaitre le nombre de héros au total
    public int getNbHeros()
    {
        return herosCarac.Count;
    }                          
}
