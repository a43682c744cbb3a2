using UnityEngine;

/* Classe NpcWantedWeapon
  Cette classe defini le type d'arme demandée par un npc et le degrès de qualité requis
*/

public class NpcWantedWeapon
{
	public short id = 0;
	public short nature = 0; // valeur du niveau de qualité requise de l'arme 
	public short magic = 0; // "type de magie demandée" 
	public short gem = 0; // "type de gemme demandée" 
	
	public NpcWantedWeapon(short pId, short pNature, short pMagic, short pGem)
	{
		id = pId;
		nature = pNature;
		magic = pMagic;
		gem = pGem;
	}
	
	// compare si l'arme de ce npc en cours est egale à l'arme mise en paramètre 
	public bool compare(NpcWantedWeapon pOneOfNpcWeapon)
	{
		// Each level check passes when this weapon meets or exceeds the wanted level.
		return (id == pOneOfNpcWeapon.id && getNatureValid(pOneOfNpcWeapon) && getMagicValid(pOneOfNpcWeapon) && getGemValid(pOneOfNpcWeapon));
	}
	
	// compare si l'arme en cours a une qualité supérieur ou égale à l'arme mise en paramètre 
	public bool getNatureValid(NpcWantedWeapon pOneOfNpcWeapon)
	{
		return (nature >= pOneOfNpcWeapon.nature);
	}
	// compare si l'arme en cours a une magie supérieur ou égale à l'arme mise en paramètre 
	public bool getMagicValid(NpcWantedWeapon pOneOfNpcWeapon)
	{
		return (magic >= pOneOfNpcWeapon.magic);
	}
	//compare si l'arme en cours a une gemme supérieur ou égale à l'arme mise en paramètre 
	public bool getGemValid(NpcWantedWeapon pOneOfNpcWeapon)
	{
		return (gem >= pOneOfNpcWeapon.gem);
	}

	public short exceedPreference(NpcWantedWeapon pOneOfNpcWeapon)
	{
		// Difference in nature only; magic and gem are ignored. The result can be negative.
		return (short) (nature - pOneOfNpcWeapon.nature);
	}
}
