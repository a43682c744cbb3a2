/*
 * Serves sprites for weapon and armor parts, item icons, gems and legendary runes, loading each
 * from Resources on first request and caching it in a per-kind array. Each public getter maps its
 * argument to a cache slot, usually the 1-based nature value minus one, and builds a Resources
 * path from the same argument. It passes both to getSpriteLoaded, which returns the cached sprite
 * or loads and stores it. A single shared instance holds all the caches, so a sprite loaded once
 * is reused by every caller.
 */
using UnityEngine;

public class SpriteInResourcesManager  {
	
	/// <summary>
	/// Each nature-sized array has one slot per nature value from 1 to MINERAL_NATURE_MAX, stored
	/// at index nature - 1. A slot stays null until its sprite is first loaded.
	/// </summary>
	private Sprite[] icon_legendary_blade = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] icon_legendary_plate = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] icon_legendary_handle = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	/// <summary>
	/// Two slots: index 0 holds the day rune and index 1 the night rune.
	/// </summary>
	private Sprite[] icon_legendary_time = new Sprite[ 2 ];
	/// <summary>
	/// Four slots, one per season rune, indexed by season id minus one.
	/// </summary>
	private Sprite[] icon_legendary_season = new Sprite[ 4 ];
	/// <summary>
	/// Slots for legendary weapons 0 to 39, indexed directly by their number with no offset.
	/// </summary>
	private Sprite[] legendaryWeapons = new Sprite[ 40 ];

	private Sprite[] swords_handle = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] swords_blade1 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] swords_blade2 = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] spear_handle1 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] spear_handle2 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] spear_blade = new Sprite[ Constants.MINERAL_NATURE_MAX ];


	private Sprite[] armor_blade = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] armor_plate1 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] armor_plate2 = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] icon_armor = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] axe_blade = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] axe_plate = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] axe_handle = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] icon_axe = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] shield_plate1 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] shield_plate2 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] shield_plate3 = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] icon_shield = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] stick_handle1 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] stick_handle2 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] stick_handle3 = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] icon_stick = new Sprite[ Constants.MINERAL_NATURE_MAX ];


	private Sprite[] claw_blade1 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] claw_blade2 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] claw_blade3 = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] icon_claw = new Sprite[ Constants.MINERAL_NATURE_MAX ];


	private Sprite[] mace_handle = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] mace_plate1 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] mace_plate2 = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] icon_mace = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] shieldBlade_plate = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] shieldBlade_blade1 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] shieldBlade_blade2 = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] icon_shieldblade = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] shovel_handle1 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] shovel_handle2 = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] shovel_plate = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] icon_shovel = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] icon_spear = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	private Sprite[] icon_sword = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	/// <summary>
	/// These gem caches are filled by getGemArmor and getGemWeapon, which clamp large gem numbers
	/// to the last slot.
	/// </summary>
	private Sprite[] gemArmor = new Sprite[ Constants.MINERAL_NATURE_MAX ];
	private Sprite[] gemWeapon = new Sprite[ Constants.MINERAL_NATURE_MAX ];

	/// <summary>
	/// Created during type initialization, and the private constructor keeps it the only instance,
	/// so all callers share the same caches.
	/// </summary>
	private static readonly SpriteInResourcesManager instance = new SpriteInResourcesManager();

	private SpriteInResourcesManager()
	{
	}

	public static SpriteInResourcesManager Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// For example, pNature 3 loads Sprites/legendaryRecipe/rune_blade_level3 into slot 2. A
	/// pNature of 0 or above MINERAL_NATURE_MAX falls outside the array and yields null.
	/// </summary>
	public Sprite getIconLegendaryBlade( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_legendary_blade,  "Sprites/legendaryRecipe/rune_blade_level"+ pNature); 
	}
	public Sprite getIconLegendaryPlate( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_legendary_plate, "Sprites/legendaryRecipe/rune_plate_level"+ pNature); 
	}
	public Sprite getIconLegendaryHandle( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_legendary_handle, "Sprites/legendaryRecipe/rune_handle_level"+ pNature); 
	}

	public Sprite getIconLegendaryTime( int pTime )
	{
		// Only pTime 1 selects the day rune. Any other value loads the night rune into slot pTime
		// - 1, so 2 fills slot 1, while 0 or 3 miss the array and return null without loading.
		if( pTime == 1 ) return getSpriteLoaded(pTime - 1, ref this.icon_legendary_time, "Sprites/legendaryRecipe/rune_day"); 
		else return getSpriteLoaded(pTime - 1, ref this.icon_legendary_time, "Sprites/legendaryRecipe/rune_night"); 
	}
	public Sprite getIconLegendarySeason( int pSeason )
	{
		// A season id that matches none of the three cases loads the winter rune. Its slot is
		// still pSeason - 1, so the id must lie between 1 and 4 for any sprite to be returned.
		switch(pSeason) {
		case Constants.SEASON_ID_SPRING:
			return getSpriteLoaded(pSeason - 1, ref this.icon_legendary_season, "Sprites/legendaryRecipe/rune_spring"); 
		case Constants.SEASON_ID_SUMMER:
			return getSpriteLoaded(pSeason - 1, ref this.icon_legendary_season, "Sprites/legendaryRecipe/rune_summer"); 
		case Constants.SEASON_ID_FALL:
			return getSpriteLoaded(pSeason - 1, ref this.icon_legendary_season, "Sprites/legendaryRecipe/rune_autumn"); 
		default:
			return getSpriteLoaded(pSeason - 1, ref this.icon_legendary_season, "Sprites/legendaryRecipe/rune_winter"); 
		}
	}

	/// <summary>
	/// The part getters below share one pattern: the folder names the item kind, the file name ends
	/// in the raw pNature, and the cache slot is pNature - 1.
	/// </summary>
	public Sprite getShovelPlate( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.shovel_plate, "Sprites/shovel/shovel_plate_"+ pNature); 
	}
	public Sprite getShovelHandle1( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.shovel_handle1, "Sprites/shovel/shovel_handle1_"+ pNature); 
	}
	public Sprite getShovelHandle2( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.shovel_handle2, "Sprites/shovel/shovel_handle2_"+ pNature); 
	}

	public Sprite getShieldBladePlate( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.shieldBlade_plate, "Sprites/shieldblade/shieldBlade_plate_"+ pNature); 
	}
	public Sprite getShieldBladeBlade1( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.shieldBlade_blade1, "Sprites/shieldblade/shieldBlade_blade1_"+ pNature); 
	}
	public Sprite getShieldBladeBlade2( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.shieldBlade_blade2, "Sprites/shieldblade/shieldBlade_blade2_"+ pNature); 
	}

	public Sprite getMaceHandle( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.mace_handle, "Sprites/mace/mace_handle_"+ pNature); 
	}
	public Sprite getMacePlate1( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.mace_plate1, "Sprites/mace/mace_plate1_"+ pNature); 
	}
	public Sprite getMacePlate2( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.mace_plate2, "Sprites/mace/mace_plate2_"+ pNature); 
	}

	public Sprite getClawBlade1( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.claw_blade1, "Sprites/claw/claw_blade1_"+ pNature); 
	}
	public Sprite getClawBlade2( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.claw_blade2, "Sprites/claw/claw_blade2_"+ pNature); 
	}
	public Sprite getClawBlade3( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.claw_blade3, "Sprites/claw/claw_blade3_"+ pNature); 
	}

	public Sprite getStickHandle1( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.stick_handle1, "Sprites/stick/stick_handle1_"+ pNature); 
	}
	public Sprite getStickHandle2( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.stick_handle2, "Sprites/stick/stick_handle2_"+ pNature); 
	}
	public Sprite getStickHandle3( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.stick_handle3, "Sprites/stick/stick_handle3_"+ pNature); 
	}

	public Sprite getShieldPlate1( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.shield_plate1, "Sprites/shield/shield_plate1_"+ pNature); 
	}
	public Sprite getShieldPlate2( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.shield_plate2, "Sprites/shield/shield_plate2_"+ pNature); 
	}
	public Sprite getShieldPlate3( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.shield_plate3, "Sprites/shield/shield_plate3_"+ pNature); 
	}

	public Sprite getAxePlate( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.axe_plate, "Sprites/axe/axe_plate_"+ pNature); 
	}
	public Sprite getAxeHandle( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.axe_handle, "Sprites/axe/axe_handle_"+ pNature); 
	}
	public Sprite getAxeBlade( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.axe_blade, "Sprites/axe/axe_blade_"+ pNature); 
	}

	public Sprite getArmorPlate1( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.armor_plate1, "Sprites/armor/armor_plate1_"+ pNature); 
	}
	public Sprite getArmorPlate2( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.armor_plate2, "Sprites/armor/armor_plate2_"+ pNature); 
	}
	public Sprite getArmorBlade( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.armor_blade, "Sprites/armor/armor_blade_"+ pNature); 
	}

	public Sprite getSpearHandle1( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.spear_handle1, "Sprites/spear/spear_handle1_"+ pNature); 
	}
	public Sprite getSpearHandle2( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.spear_handle2, "Sprites/spear/spear_handle2_"+ pNature); 
	}
	public Sprite getSpearBlade( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.spear_blade, "Sprites/spear/spear_blade_"+ pNature); 
	}

	public Sprite getSwordHandle( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.swords_handle, "Sprites/swords/sword_handle_"+ pNature); 
	}
	public Sprite getSwordBlade1( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.swords_blade1, "Sprites/swords/sword_blade1_"+ pNature); 
	}
	public Sprite getSwordBlade2( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.swords_blade2, "Sprites/swords/sword_blade2_"+ pNature); 
	}

	public Sprite getGemArmor( int pGem )
	{
		// Values below MINERAL_NATURE_MAX load their own file; for example, pGem 3 gives
		// Sprites/gem_armor_03 in slot 2. The 0 before the number is a literal character, not
		// padding.
		if (pGem < Constants.MINERAL_NATURE_MAX ) { 
			return getSpriteLoaded(pGem - 1, ref this.gemArmor,"Sprites/gem_armor_0"+pGem); 
		}
		else {
			// Any pGem at or above the maximum is clamped to the last gem, so all such values
			// share one slot and one file.
			return getSpriteLoaded(Constants.MINERAL_NATURE_MAX - 1, ref this.gemArmor, "Sprites/gem_armor_0"+Constants.MINERAL_NATURE_MAX );
		}
	}

	public Sprite getGemWeapon( int pGem )
	{
		// Same clamping as getGemArmor, applied to the separate gemWeapon cache.
		if (pGem < Constants.MINERAL_NATURE_MAX ) { 
			return getSpriteLoaded(pGem - 1, ref this.gemWeapon, "Sprites/gem_weapon_0"+pGem); 
		}
		else {
			return getSpriteLoaded(Constants.MINERAL_NATURE_MAX - 1, ref this.gemWeapon, "Sprites/gem_weapon_0"+Constants.MINERAL_NATURE_MAX );
		}
	}

	/// <summary>
	/// Icon paths append pNature straight to the file name with no separator, so pNature 2 gives
	/// Sprites/icon_armor2 in slot 1.
	/// </summary>
	public Sprite getArmorIcon( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_armor, "Sprites/icon_armor"+pNature); 
	}
	public Sprite getAxeIcon( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_axe, "Sprites/icon_axe"+pNature); 
	}
	public Sprite getClawIcon( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_claw, "Sprites/icon_claw"+pNature); 
	}
	public Sprite getSwordIcon( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_sword, "Sprites/icon_sword"+pNature); 
	}
	public Sprite getMaceIcon( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_mace, "Sprites/icon_mace"+pNature); 
	}
	public Sprite getShieldIcon( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_shield, "Sprites/icon_shield"+pNature); 
	}

	public Sprite getShieldBladeIcon( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_shieldblade, "Sprites/icon_shieldblade"+pNature); 
	}

	public Sprite getStickIcon( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_stick, "Sprites/icon_stick"+pNature); 
	}
	public Sprite getShovelIcon( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_shovel, "Sprites/icon_shovel"+pNature); 
	}

	public Sprite getSpearIcon( int pNature )
	{
		return getSpriteLoaded(pNature - 1, ref this.icon_spear, "Sprites/icon_spear"+pNature); 
	}

	/// <summary>
	/// pIndex is used as the cache slot itself, not reduced by one, so valid numbers run from 0 to
	/// 39.
	/// </summary>
	public Sprite getLegendaryWeapon( int pIndex )
	{
		// Numbers below 10 get a leading zero so that names have two digits: 7 gives
		// Sprites/legendary_07 and 12 gives Sprites/legendary_12.
		if (pIndex < 10 ) {
			return getSpriteLoaded(pIndex, ref this.legendaryWeapons,  "Sprites/legendary_0"+pIndex ); 
		} else {
			return getSpriteLoaded(pIndex, ref this.legendaryWeapons, 	 "Sprites/legendary_"+pIndex ); 
		}
	}

	/// <summary>
	/// Shared lookup behind every getter: it returns the cached sprite for pIndex, or loads pPath
	/// as a Sprite from Resources and stores it in that slot.
	/// </summary>
	private Sprite getSpriteLoaded( int pIndex, ref Sprite[] pSprites, string pPath)
	{
		// An index outside the array skips loading entirely and ends in the log line and a null
		// result.
		if (pIndex >= 0 && pIndex < pSprites.Length) {
			Sprite sprite = pSprites [pIndex];
			// A null slot means the sprite was never loaded or an earlier load found nothing, and
			// in either case the load below is tried again.
			if (sprite != null) {
				return sprite;
			}
			sprite = (Sprite)Resources.Load (pPath, typeof(Sprite));
			// The result is stored even when Resources.Load returns null, which leaves the slot
			// empty and triggers another load on the next call.
			pSprites [pIndex] = sprite;
			return sprite;
		}
		// The message includes both the path and the computed index, to show which request missed
		// the array.
		Debug.Log (" Le sprite demandé n'existe pas "+pPath + " index : "+pIndex);
		return null;
	}
}
