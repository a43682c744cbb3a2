using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Weapon characteristics from WeaponCarac, loaded once on first access.
/// </summary>
public class WeaponsDataBase
{
	#region Singleton
	// ---------- Singleton ---------- 
	private static readonly WeaponsDataBase instance;
	// ------------------------------- 
	static WeaponsDataBase()  // constructeur static
	{
		instance = new WeaponsDataBase();
	}
	private WeaponsDataBase()
	{
		weaponsCarac = TextUtilsTQ.getDataFromTable("WeaponCarac");
	}
	
	public static WeaponsDataBase Instance// ici je ne donne pas un acces direct mais via une methode
	{
		get
		{	
			return instance;
		}
	}

    #endregion	
	public Dictionary<string , string[]> weaponsCarac;

}
