using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Quest rows keyed by id as a string; loaded once on first access.
/// </summary>
public class QuestsDataBase
{
    #region Singleton

	// ---------- Singleton ---------- 
	private static readonly QuestsDataBase instance;
	// ------------------------------- 
	static QuestsDataBase()  // constructeur static
	{
		instance = new QuestsDataBase();
	}
	private QuestsDataBase()
	{
		questsData = TextUtilsTQ.getDataFromTable("QuestsData");
	}
	
	public static QuestsDataBase Instance// ici je ne donne pas un acces direct mais via une methode
	{
		get
		{	
			return instance;
		}
	}	
    #endregion
    
	public Dictionary<string , string[]> questsData;

	public short getNumberOfQuests()
	{
		return (short) Instance.questsData.Count;
	}

    /// <summary>
    /// Column 5 is the quest type and column 4 the minimum blacksmith level. Passing
    /// QuestPanel.tuesdayQuestId returns every type.
    /// </summary>
    public List<short> getQuestByType(short pType)
    {
        List<short> lQuests = new List<short>();
        short lType;
        foreach (KeyValuePair<string, string[]> pair in questsData)
        {
            lType = (short)(int.Parse(pair.Value[5]));
            if (lType == pType || pType == QuestPanel.tuesdayQuestId)
            {
                if (Blacksmith.Instance.getLevel() >= int.Parse(pair.Value[4]))
                {
                    lQuests.Add((short)int.Parse(pair.Key));
                }
            }
        }
        return lQuests;
    }

}
