using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Skill rows from SkillsData, loaded once on first access.
/// </summary>
public class SkillsDataBase
{
#region Singleton
    // ---------- Singleton ---------- 
    private static readonly SkillsDataBase instance;
    // ------------------------------- 
    static SkillsDataBase()  // constructeur static
    {
        instance = new SkillsDataBase();
    }
    private SkillsDataBase()
    {
        skillCarac = TextUtilsTQ.getDataFromTable("SkillsData");
    }
	
	public static SkillsDataBase Instance// ici je ne donne pas un acces direct mais via une methode
	{
		get
		{	
			return instance;
		}
	}
    #endregion

	public Dictionary<string , string[]> skillCarac;	
}
