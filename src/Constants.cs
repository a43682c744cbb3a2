/*
 * Holds game-wide tuning numbers, debug switches, name tables and enumerations shared by the rest
 * of the program, plus linear lookups that turn table text into indexes. Each name array is
 * ordered to match its enum or id constants, so WEAPONS_NAMES[i] names WEAPON_ID i and
 * MOLT_NAMES[i] names mold id i. The lookup methods rely on that order when data tables give names
 * instead of numbers. Members marked const are fixed at compile time, while static fields without
 * const or readonly can be reassigned at run time.
 */
using UnityEngine;

public static class Constants
{
    //Debug
    public const bool DEBUG_CONTROL = false ;
    public const bool DEBUG_INVENTORY = false ;
    public const bool DEBUG_RECAP = false ;
    public const bool DEBUG_CATALOG = false ;

    public const bool DEBUG_UNLOCK_ALL_FEATURES = false ;
    public const bool DEBUG_NO_GOOGLE_PLAY_GAMES = false ;
    public const bool DEBUG_TUTO = false ;
    public const bool DEBUG_NO_PUB = false ;

    /// <summary>
    /// Equals the eight members of SKILL_ID below, numbered 0 to 7.
    /// </summary>
    public const short SKILLS_NUMBER = 8;

    //Sousse
    public const short BET_TYPE_NUMBER = 6;

    // Saison
    public const short SEASON_ID_SPRING = 1;
    /// <summary>
    /// Season ids run from 1 to 4 and SEASON_IDS reuses the same numbers, so a value of 0 matches
    /// no season.
    /// </summary>
    public const short SEASON_ID_SUMMER = 2;
    public const short SEASON_ID_FALL = 3;
    public const short SEASON_ID_WINTER = 4;
    public enum SEASON_IDS
    {
        SPRING = SEASON_ID_SPRING,
        SUMMER = SEASON_ID_SUMMER,
        FALL = SEASON_ID_FALL,
        WINTER = SEASON_ID_WINTER,
    }

    //Magie
    public const short MAGIC_TYPE_NUMBER = 4;

    public const int SCORE_MAX = 2101234567;
    public const short QTE_MAX = 9999;

    // Boss
    public const short BOSS_HOBBIT = 6;
    /// <summary>
    /// Boss ids are not contiguous; BOSS_ID below gathers all eight so isABoss can test membership.
    /// </summary>
    public const short BOSS_LEZARD = 8;
    public const short BOSS_MAGE = 10;
    public const short BOSS_ICE_QUEEN = 13;
    public const short BOSS_DRAGON = 20;
    public const short BOSS_BLACKSMITH = 19;
    public const short BOSS_QUEEN = 21;
    public const short BOSS_GOD = 22;

    public const short NB_SAUSAGES_MAX = 20;
    public const short NB_SAUSAGES_MIN = 6;
    public const short TUTO_HERO_ID = 19;
    public const short ADVENTURER_ID = 23;
    public const short ADVENTURER_QUEST_NUMBER = 20;
    public const short SATISFACTION_MAX = 10;
    public const short SATISFACTION_DEFAULT = 3;
    public const short SATISFACTION_BAD = -2;
    /// <summary>
    /// Static but not readonly, so the array or its contents can be replaced at run time, which
    /// changes what isABoss reports.
    /// </summary>
    public static short[] BOSS_ID = { BOSS_HOBBIT, BOSS_LEZARD, BOSS_MAGE, BOSS_ICE_QUEEN, BOSS_DRAGON, BOSS_BLACKSMITH, BOSS_QUEEN, BOSS_GOD };

    //ID des Molts
    public const short MOLT_BLADE_ID = 0;
    /// <summary>
    /// Mold ids 0 to 3 follow the order of MOLT_NAMES, so GET_MOLD_ID_FROM_NAME("Plate") gives 2;
    /// MOLD_TYPE below names only the first three ids, with SHIELD taking the plate id.
    /// </summary>
    public const short MOLT_HANDLE_ID = 1;
    public const short MOLT_PLATE_ID = 2;
    public const short MOLT_GEM_ID = 3;
    public enum MOLD_TYPE
    {
        BLADE = MOLT_BLADE_ID,
        HANDLE = MOLT_HANDLE_ID,
        SHIELD = MOLT_PLATE_ID,
    }

    public const short ACHIEVEMENTS_NUMBER = 17;

    //Drag
    public const float DRAG_Y_DECAL = 0.7f;

    //Final BOSS
    public const short FINAL_BOSS_SESSION_ID = 50;

    //Levels
    public const short LEVEL_MAX = 50;
	/// <summary>
	/// Static and not const, so this modifier can be reassigned while the game runs.
	/// </summary>
	public static short XP_LEVEL_MODIFICATOR = 10;

	//Legendary
	public const short LEGENDARY_RECIPE_SIZE = 7;
	public const short LEGENDARY_MAX_BINARY_SIZE = 127;

	/// <summary>
	/// The order matches WEAPON_ID, so index 3 is "Axe" and WEAPON_ID.AXE is 3.
	/// </summary>
	public static string[] WEAPONS_NAMES = new string[]{"Armor", "Spear", "Stick", "Axe", "Shovel", "Mace", "Claw", "ShieldBlade", "Shield", "Sword"};
	public static string[] MOLT_NAMES = new string[]{"Blade", "Handle", "Plate", "Gem"};
    /// <summary>
    /// Six names, matching MINERAL_NATURE_MAX; GET_NATURE_ID_FROM_NAME numbers them from 1, so
    /// "Bronze" is 1 and "Netherium" is 6.
    /// </summary>
    public static string[] NATURE_NAMES = new string[] { "Bronze", "Acier", "Argent", "Or", "Cristal", "Netherium" };
    public static short MINERAL_NATURE_MAX = 6;
    public static short QUALITY_PER_NATURE = 7;

    public enum WEAPON_ID
    {
        ARMOR ,
        SPEAR ,
        STICK ,
        AXE ,
        SHOVEL ,
        MACE ,
        CLAW ,
        SHIELDBLADE ,
        SHIELD ,
        SWORD,
    }

    /// <summary>
    /// Linear scan of BOSS_ID: 13 returns true, 7 returns false.
    /// </summary>
    public static bool isABoss(int pId)
    {
        for (int iB = BOSS_ID.Length, iC = 0; iC < iB; iC++)
        {
            if (BOSS_ID[iC] == pId)
            {
                return true;
            }
        }
        return false;
    }
    

    public static string URL_NEXT_TUESDAY = "http://games-studio.example/next.php";
    public static string URL_TUESDAY_GAMES_ANDROID = "http://games-studio.example/games/getAndroidGames.php";
    public static string URL_TUESDAY_GAMES_IOS = "http://games-studio.example/games/getIOSGames.php";
    public static string URL_TUESDAY_WEEK = "http://games-studio.example/getWeek.php";
    public static string URL_ICON = "http://games-studio.example/img/icon_game.png";
    public static string GAME_NAME = "Puzzle Forge 2";

    public static short MAGIC_GOLD = 2;   // Bonus d'or de la magie
    public static short GEM_GOLD = 20;     // Bonus d'or de pierres

    public static short INVENTORY_SLOTS_NUMBER = 24;

    public static short LEGENDARY_WEAPON_NUMBER = 40 ;

    /// <summary>
    /// Exact, case-sensitive comparison; a name not in the list returns 0, the same id as "Armor",
    /// so an unknown name cannot be told apart from Armor.
    /// </summary>
    public static int GET_WEAPON_ID_FROM_NAME(string pName)
    {
        for (int iB = WEAPONS_NAMES.Length, iC = 0; iC < iB; iC++)
        {
            if (WEAPONS_NAMES[iC] == pName)
            {
                return iC;
            }
        }
        return 0;
    }
    /// <summary>
    /// Returns position plus one, giving 1 to 6; an unknown name falls back to 1, the same as
    /// "Bronze". LegendaryWeaponDataBase uses the result minus one as a power of ten, so nature 1
    /// contributes a factor of 1.
    /// </summary>
    public static int GET_NATURE_ID_FROM_NAME(string pName)
    {
        for (int iB = NATURE_NAMES.Length, iC = 0; iC < iB; iC++)
        {
            if (NATURE_NAMES[iC] == pName)
            {
                return iC+1;
            }
        }
        return 1;
    }
    /// <summary>
    /// Returns the index in MOLT_NAMES; an unknown name returns 0, the same as "Blade".
    /// </summary>
    public static int GET_MOLD_ID_FROM_NAME(string pName)
    {
        for (int iB = MOLT_NAMES.Length, iC = 0; iC < iB; iC++)
        {
            if (MOLT_NAMES[iC] == pName)
            {
                return iC;
            }
        }
        return 0;
    }

    public enum CHEST_TYPE
    {
        NORMAL ,
        BOSS ,
        ADVENTURER ,
    }

	public enum NPC_VILLAGE_SPECIAL
	{
		THIEF
	}

    public enum SKILL_ID
    {
        MINERAL_MASTER = 0,
        JEWELER,
        MAGICIAN,
        MINERAL_GUN,
        ICE_ANVIL,
        FIDELITY_CARD,
        HAGGLE,
        RACK,
    }

    // Emplacements du même tableau de compétences que SKILL_ID
    public enum WORK_ID
    {
        /// <summary>
        /// Worked values: COOPER_STOVE is 0, MORTAR 1 and HAND_PLATE 4.
        /// </summary>
        COOPER_STOVE = SKILL_ID.MINERAL_MASTER,
        MORTAR = SKILL_ID.JEWELER,
        HAND_PLATE = SKILL_ID.ICE_ANVIL,
    }

    // Sauvegarde du board : type 0 = slot vide
    public enum OBJECT_TYPE
    {
        ELEMENT = 1,
        WEAPON = 2,
    }

    // Pages du menu Stats
    public enum STAT_ID
    {
        /// <summary>
        /// Only the legendary page has a named id, value 2.
        /// </summary>
        LEGENDARY = 2,
    }

    public enum BET_TYPE_ID
    {
        NO_BURN_SLOT,
        SIX_WEAPONS,
        HEIGHT_MINERAL_IN_MOLTS,
        NO_WEAPONS_ON_BOARD,
        ONLY_WEAPON_MAGIC,
        ONLY_WEAPON_GEM
    }
    public enum ITEM_TYPES_ID
    {
        BOARD_ITEMS ,
        BOOSTERS  
    }

    public enum ITEM_ID
    {
        /// <summary>
        /// Members count up from 0: minerals 0 to 5, molds 6 to 9, stones 10 to 17, gems 18 to 23,
        /// boosters 24 to 41, collectibles 42 to 47; inserting a member shifts every later value.
        /// </summary>
        MINERAL_1,
        MINERAL_2,
        MINERAL_3,
        MINERAL_4,
        MINERAL_5,
        MINERAL_6,
        MOLD_BLADE,
        MOLD_HANDLE,
        MOLD_PLATE,
        MOLD_GEM,
        STONE_FROZE,
        STONE_BLACKHOLE,
        STONE_HEAT,
        STONE_MAGIC,
        STONE_PHILOSOPHER,
        STONE_DEALS,
        STONE_MAGAZINES,
        STONE_GEM,
        GEM_1,
        GEM_2,
        GEM_3,
        GEM_4,
        GEM_5,
        GEM_6,
        BOOSTER_GEM,
        BOOSTER_MAGIC,
        BOOSTER_MINERAL_LOADER_1,
        BOOSTER_SELLS_UP,
        BOOSTER_WAITING_TIME_UP,
        BOOSTER_XP_UP,
        BOOSTER_MEGA_ICE,
        BOOSTER_1UP,
        BOOSTER_GEM_LEVELUP,
        BOOSTER_MINERAL_LEVELUP,
        BOOSTER_NO_THANKS,
        BOOSTER_GEM_IN_INVENTORY,
        BOOSTER_13,
        BOOSTER_14,
        BOOSTER_15,
        BOOSTER_16,
        BOOSTER_17,
        BOOSTER_18,
        COLLECTIBLE_01,
        COLLECTIBLE_02,
        COLLECTIBLE_03,
        COLLECTIBLE_04,
        COLLECTIBLE_05,
        COLLECTIBLE_06,
    }

    public enum QUESTS_TYPE
    {
        KINGDOM,
        LEGEND,
    }

    public enum QUESTS_ID
    {
        /// <summary>
        /// The first ten quest ids follow the WEAPON_ID order, with WEAPON_STAFF at 2 where the
        /// weapon list has Stick.
        /// </summary>
        WEAPON_ARMOR ,
        WEAPON_SPEAR ,
        WEAPON_STAFF ,
        WEAPON_AXE ,
        WEAPON_SHOVEL ,
        WEAPON_MACE ,
        WEAPON_CLAW ,
        WEAPON_SHIELDBLADE ,
        WEAPON_SHIELD ,
        WEAPON_SWORD ,
        WEAPON_GEM ,
        WEAPON_MAGIC ,
        WEAPON_LEGENDARY ,
        MINERAL_SILVER ,
        MINERAL_GOLD ,
        MINERAL_CRYSTAL ,
        MINERAL_NETHERIUM ,
        GEM_SILVER ,
        GEM_GOLD ,
        GEM_CRYSTAL ,
        GEM_NETHERIUM ,
        WEAPON_SILVER ,
        WEAPON_GOLD ,
        WEAPON_CRYSTAL ,
        WEAPON_NETHERIUM ,
    }

    public enum BIG_MESSAGE_ID
    {
        BOSS,
        LEVEL_UP,
        QUEST_COMPLETED,
        CONGRATULATION,
        SUPER_FAST,
        GAME_OVER,
        OVER_EXCEPTATION,
        PERFECT,
        EPIC_QUEST,
        LEGENDARY
    }

    //Chartboost
    public static string CHARTBOOST_APP_ID = "YOUR_CHARTBOOST_APP_ID";
    public static string CHARTBOOST_APP_SIGNATURE = "YOUR_CHARTBOOST_APP_SIGNATURE";
    public static string CHARTBOOST_IOS_APP_ID = "YOUR_CHARTBOOST_IOS_APP_ID";
    public static string CHARTBOOST_IOS_APP_SIGNATURE = "YOUR_CHARTBOOST_IOS_APP_SIGNATURE";
    
    // Google Play Game Services 
	public static string GOOGLE_PLAY_HIGHSCORE = "YOUR_LEADERBOARD_ID";
    public static string ADMOB_BANNER_UNIT_ID = "YOUR_ADMOB_BANNER_UNIT_ID" ;
    public static string ADMOB_BANNER_UNIT_ID_IOS = "YOUR_ADMOB_BANNER_UNIT_ID_IOS" ;

    //Inventory
    public const short NUMBER_OF_INVENTORY_BOOSTER = 12;
    public const short NUMBER_OF_INVENTORY_COLLECTIBLE = 6;
    /// <summary>
    /// 12 times 2 gives 24.
    /// </summary>
    public const short NUMBER_OF_INVENTORY_BOOSTER_TAB = NUMBER_OF_INVENTORY_BOOSTER * 2;

    /// <summary>
    /// Both ids lie above 47, the highest ITEM_ID value, so they never coincide with its members.
    /// </summary>
    public const short SAUSAGE_ITEM_ID = 101;
    public const short WATER_DROP_ITEM_ID = 102;

    public const short EMBLEM_NB_STARS_MAX = 5;

    public const float BOOSTER_WAITING_TURN = 0.5f ;

    public const short NUMBER_OF_ITEMS_IN_SHOP = 24;
    public const short NUMBER_OF_INVENTORY_ITEMS = 24;

    public const short NUMBER_OF_RANDOM_BUBBLE_MESSAGE = 15;
}
