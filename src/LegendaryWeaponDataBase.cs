using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Maps legendary weapon recipes between table rows and Weapon objects. The table interleaves
/// header rows, keyed by a weapon name with three mold names in columns 1 to 3, and numeric rows
/// after them holding the legendary id (0), three nature names (1 to 3), gem (4), magic (5), a day
/// rule (6) and a season rule (7). Each method that needs molds walks the dictionary in enumeration
/// order and takes them from the nearest header before a numeric row, so row order is what ties a
/// recipe to its weapon type.
/// </summary>
public class LegendaryWeaponDataBase
{
	// ---------- Singleton ---------- 
	private static readonly LegendaryWeaponDataBase instance;
	// ------------------------------- 
	static LegendaryWeaponDataBase()  // constructeur static
	{
		instance = new LegendaryWeaponDataBase();
	}
	private LegendaryWeaponDataBase()
	{
		legendaryWeaponsCarac = TextUtilsTQ.getDataFromTable("LegendaryWeaponsData");
	}
	
	public static LegendaryWeaponDataBase Instance// ici je ne donne pas un acces direct mais via une methode
	{
		get
		{	
			return instance;
		}
	} 
	
	/// <summary>
	/// Keyed by the first column as text; public and writable, so other classes can change the rows
	/// these methods walk.
	/// </summary>
	public Dictionary<string , string[]> legendaryWeaponsCarac;

    /// <summary>
    /// Returns column 0 of the first recipe under the weapon's header whose pattern, gem, magic,
    /// day and season all match, or -1 when none does.
    /// </summary>
    public short getLegendaryWeapondId(Weapon pWeapon)
    {
        string[] lRow;
        string lWeaponName = Constants.WEAPONS_NAMES[pWeapon.getType()];
        List<string[]> lListOfRows = new List<string[]>();
        bool lWeaponFound = false;
        int lId;
        string[] lWeaponRow = new string[3] ; // le tableau des differentes id des combinaisons des molts du bon type d'arme
        // The main camera must carry a Game component; it is only dereferenced once a row passes
        // the pattern, gem and magic test.
        Game lGame = Camera.main.GetComponent<Game>();

        foreach (KeyValuePair<string, string[]> pair in legendaryWeaponsCarac)
        {
            if (pair.Key == lWeaponName)
            {
                lWeaponFound = true;
                legendaryWeaponsCarac.TryGetValue( pair.Key ,out lRow  );
                lWeaponRow[0] = lRow[1];
                lWeaponRow[1] = lRow[2];
                lWeaponRow[2] = lRow[3];
            }
            else
            {
                if (lWeaponFound)
                {
                    // After the weapon's header, numeric keys are collected until the next
                    // non-numeric key, which starts the next weapon's block and ends the scan.
                    if (int.TryParse( pair.Key , out lId ) )
                    {
                        legendaryWeaponsCarac.TryGetValue( pair.Key , out lRow  );
                        lListOfRows.Add(lRow);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        int lListCount = lListOfRows.Count;
        for (int i = 0; i < lListCount; i++)
        {
            lRow = lListOfRows[i];
            // Pairs each header mold name with the recipe's nature name from the same column.
            int lPatternId = getPatternId(lWeaponRow[0], lRow[1], lWeaponRow[1], lRow[2], lWeaponRow[2], lRow[3]);

            if (lPatternId == pWeapon.patternAndNatureId && pWeapon.getGem() == int.Parse(lRow[4]) && pWeapon.getMagic() == int.Parse(lRow[5]))
            {
                // Day column: 0 accepts any time, 1 only when getIsDay is true, 2 only when it is
                // false.
                if (lRow[6] == "0" || ((lGame.getGameView().bgTop.getIsDay() && lRow[6] == "1") || (!lGame.getGameView().bgTop.getIsDay() && lRow[6] == "2")))
                {
                    // Season column: 0 accepts any season, otherwise it must equal the session's
                    // season id.
                    if (lRow[7] == "0" || lGame.session.getSeasonId() == int.Parse(lRow[7]))
                    {
                        return (short)int.Parse(lRow[0]);
                    }
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Each slot adds (mold id + 1) times 10 to the power (nature id - 1). Blade/Bronze,
    /// Handle/Acier, Plate/Argent gives 1·1 + 2·10 + 3·100 = 321. Mathf.Pow works in float and the
    /// sum is truncated to int.
    /// </summary>
    private int getPatternId(string pMold1 , string pNature1 ,string pMold2,string pNature2, string pMold3,string pNature3)
    {
        return (int)((Constants.GET_MOLD_ID_FROM_NAME(pMold1) + 1) * Mathf.Pow(10, Constants.GET_NATURE_ID_FROM_NAME(pNature1) - 1) +
                               (Constants.GET_MOLD_ID_FROM_NAME(pMold2) + 1) * Mathf.Pow(10, Constants.GET_NATURE_ID_FROM_NAME(pNature2) - 1) +
                               (Constants.GET_MOLD_ID_FROM_NAME(pMold3) + 1) * Mathf.Pow(10, Constants.GET_NATURE_ID_FROM_NAME(pNature3) - 1));
    }

    /// <summary>
    /// Walks rows keeping the molds of each header met and stops at pId, so molds come from the
    /// nearest header above it; the id row then supplies natures, gem and magic, and each quality
    /// is set to the maximum for its nature.
    /// </summary>
    public Weapon getWeaponFromLegendaryId(short pId)
    {
        short lWeaponTypeId=0, lNatureId1=0, lNatureId2=0, lNatureId3=0, lQualityId1=0, lQualityId2=0, lQualityId3=0, lMoldId1 = 0, lMoldId2 = 0, lMoldId3 = 0;
        string[] lRow;
        int lId;
        foreach(KeyValuePair<string , string[]> pair in legendaryWeaponsCarac)
        {
            if (!int.TryParse(pair.Key, out lId))
            {
                legendaryWeaponsCarac.TryGetValue(pair.Key, out lRow);
                lWeaponTypeId = (short)Constants.GET_WEAPON_ID_FROM_NAME(pair.Key);
                lMoldId1 = (short)Constants.GET_MOLD_ID_FROM_NAME(lRow[1]);
                lMoldId2 = (short)Constants.GET_MOLD_ID_FROM_NAME(lRow[2]);
                lMoldId3 = (short)Constants.GET_MOLD_ID_FROM_NAME(lRow[3]);
            }
            else if (lId == pId)
            {
                break;
            }
        }
        // An id absent from the table leaves lRow null, and indexing it throws.
        legendaryWeaponsCarac.TryGetValue(pId.ToString(), out lRow);
        lNatureId1 = (short)Constants.GET_NATURE_ID_FROM_NAME(lRow[1]);
        lNatureId2 = (short)Constants.GET_NATURE_ID_FROM_NAME(lRow[2]);
        lNatureId3 = (short)Constants.GET_NATURE_ID_FROM_NAME(lRow[3]);

        lQualityId1 = Molt.getQualityMaxByNature(lNatureId1);
        lQualityId2 = Molt.getQualityMaxByNature(lNatureId2);
        lQualityId3 = Molt.getQualityMaxByNature(lNatureId3);
        Weapon lWeapon = Weapon.createWeapon(lWeaponTypeId, lNatureId1, lNatureId2, lNatureId3);
        lWeapon.setMagic((short)int.Parse(lRow[5])  );
        lWeapon.setGem((short)int.Parse(lRow[4]));
        lWeapon.setLegendary(pId, false);
        lWeapon.setType(lWeaponTypeId);
        lWeapon.setQuality(lQualityId1, lQualityId2, lQualityId3);
        lWeapon.setNature(lNatureId1, lNatureId2, lNatureId3);
        lWeapon.setCarac(lWeapon.getQuality(), lMoldId1, lQualityId1, lMoldId2, lQualityId2, lMoldId3, lQualityId3, lWeaponTypeId );
        return lWeapon;
    }

    /// <summary>
    /// Same header walk as getWeaponFromLegendaryId, producing one icon per mold slot paired with
    /// that slot's nature.
    /// </summary>
    public Sprite[] getRecipePatternFromId(short pId )
    {
        Sprite[] lDatas = new Sprite[3];
        short lNatureId1 = 0, lNatureId2=0, lNatureId3=0, lMoldId1=0, lMoldId2=0, lMoldId3=0;
        string[] lRow;
        int lId;
        foreach (KeyValuePair<string, string[]> pair in legendaryWeaponsCarac)
        {
            if (!int.TryParse(pair.Key, out lId))
            {
                legendaryWeaponsCarac.TryGetValue(pair.Key, out lRow);
                lMoldId1 = (short) Constants.GET_MOLD_ID_FROM_NAME(lRow[1]);
                lMoldId2 = (short) Constants.GET_MOLD_ID_FROM_NAME(lRow[2]);
                lMoldId3 = (short) Constants.GET_MOLD_ID_FROM_NAME(lRow[3]);
            }
            else
                if (lId == pId)
              {
                  break;
              }
        }
        legendaryWeaponsCarac.TryGetValue(pId.ToString(), out lRow);
        lNatureId1 = (short)Constants.GET_NATURE_ID_FROM_NAME(lRow[1]);
        lNatureId2 = (short)Constants.GET_NATURE_ID_FROM_NAME(lRow[2]);
        lNatureId3 = (short)Constants.GET_NATURE_ID_FROM_NAME(lRow[3]);

        lDatas[0]= getSpriteIconFromTypeAndNature(lMoldId1  , lNatureId1 );
        lDatas[1] = getSpriteIconFromTypeAndNature(lMoldId2, lNatureId2);
        lDatas[2] = getSpriteIconFromTypeAndNature(lMoldId3, lNatureId3);
        return lDatas;
    }

    /// <summary>
    /// Mold id 0 gives a blade icon, 1 a handle icon, and any other id, including 3 for the gem
    /// mold, a plate icon.
    /// </summary>
    private Sprite getSpriteIconFromTypeAndNature(short pType, short pNature)
    {
        switch (pType)
        {
            case 0:
                return SpriteInResourcesManager.Instance.getIconLegendaryBlade(pNature);
            case 1:
                return SpriteInResourcesManager.Instance.getIconLegendaryHandle(pNature);
            default :
                return SpriteInResourcesManager.Instance.getIconLegendaryPlate(pNature);
        }
    }
    
    /// <summary>
    /// These getters read columns 7, 6, 4 and 5 of pId's row; an absent id leaves lRow null and
    /// indexing it throws.
    /// </summary>
    public int getSeasonTypeFromId(short pId)
    {
        string[] lRow;
        legendaryWeaponsCarac.TryGetValue(pId.ToString(), out lRow);
        return int.Parse(lRow[7]);
    }

    public int getDayTypeFromId(short pId)
    {
        string[] lRow;
        legendaryWeaponsCarac.TryGetValue(pId.ToString(), out lRow);
        return int.Parse(lRow[6]);
    }

    public int getGemFromId(short pId)
    {
        string[] lRow;
        legendaryWeaponsCarac.TryGetValue(pId.ToString(), out lRow);
        return int.Parse(lRow[4]);
    }

    public int getMagicFromId(short pId)
    {
        string[] lRow;
        legendaryWeaponsCarac.TryGetValue(pId.ToString(), out lRow);
        return int.Parse(lRow[5]);
    }

    /// <summary>
    /// Returns null when the id is absent.
    /// </summary>
    public string[] getValues(short pId)
    {
        string[] lRow;
        legendaryWeaponsCarac.TryGetValue(pId.ToString(), out lRow);
        return   lRow;
    }
}
