/*
 * Stores which weapon stat this adventurer wants (0 damage, 1 speed, 2 defense) and that stat's
 * value read from a given weapon, so setWantedWeaponStat must run before setWeaponStatValue.
 */
using UnityEngine;

public class Adventurer : MonoBehaviour {
	
	public Sprite[] weaponCaracSprites;			//damage, speed and defense :3
	private short wantedWeaponStat;
	private short weaponStatValue;
	
	public short getWantedWeaponStat()
	{
		return wantedWeaponStat;
	}
	
	public void setWantedWeaponStat(short pValue)
	{
		wantedWeaponStat = pValue;
	}
	
	public short getWeaponStatValue()
	{
		return weaponStatValue;
	}
	
	public void setWeaponStatValue(Weapon pWeapon)
	{
		// Any other wanted stat leaves the previous value unchanged.
		switch (wantedWeaponStat) 
		{
		case 0:
				weaponStatValue = pWeapon.getDamage();
			break;

		case 1:
				weaponStatValue = pWeapon.getSpeed();
			break;

		case 2:
				weaponStatValue = pWeapon.getDefense();
			break;
		}
	}
	
	public Sprite getCaracSprite(short pStat)
	{
		return weaponCaracSprites[pStat];
	}
}
