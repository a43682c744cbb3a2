/*
 * Loads the item table once into a singleton dictionary keyed by item id as text and answers
 * lookups on it: an item's type column, the first item whose threshold for a chest exceeds a
 * percent, and the items whose inclusive range holds a chest id.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsDataBase
{
    #region Singleton

    // ---------- Singleton ----------
    private static readonly ItemsDataBase instance;
    // -------------------------------

    static ItemsDataBase() // constructeur static
    {
        instance = new ItemsDataBase();
    }
    private ItemsDataBase()
    {
        itemsCarac = TextUtilsTQ.getDataFromTable("ItemsData");
    }

    public static ItemsDataBase Instance // ici je ne donne pas un acces direct mais via une methode
    {
        get
        {
            return instance;
        }
    }
    #endregion 

    public Dictionary<string, string[]> itemsCarac;


    public int getItemTypeFromId(short pId)
    {
        string[] lToReturn;
        itemsCarac.TryGetValue(pId.ToString(), out lToReturn);
        // An id absent from the table leaves lToReturn null, and indexing it throws.
        return int.Parse(lToReturn[1]);
    }

    // retourne l id de l item selon le tableau de stat ItemsData d'un coffre suivant ces probabilites
    public int getItemFromIdPercent(short pIdPercent , short pChestId)
    {
        string[] aValues;
        int lId=0;
        foreach (KeyValuePair<string, string[]> pair in itemsCarac)
        {
            itemsCarac.TryGetValue(pair.Key, out aValues);
            lId = int.Parse(pair.Key);

            // Chest 1 reads column 4; with thresholds 30 then 70 in enumeration order, a percent
            // of 50 skips the first row and returns the second. If no row passes, the last key
            // visited is returned, or 0 for an empty table.
            if (pIdPercent < int.Parse(aValues[3 + pChestId] ) )
            {
                return lId;
            }
        }
        return lId;
    }

    public System.Collections.Generic.List<int> getListOfItemForChestId(int pId)
    {
        string[] lRow;
        List<int> lIds = new List<int>();
        foreach (KeyValuePair<string, string[]> pair in itemsCarac)
        {
            itemsCarac.TryGetValue(pair.Key, out lRow);
            // Both bounds are inclusive: a row with 2 and 4 in columns 4 and 5 is listed for chest
            // ids 2, 3 and 4.
            if (pId >= int.Parse(lRow[4]) && pId <=  int.Parse(lRow[5]))
            {
                lIds.Add(int.Parse(pair.Key));
            }
        }
        return lIds;
    }

}
