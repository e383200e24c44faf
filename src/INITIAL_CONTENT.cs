/*
 * Constant starting values for a new player: 500 money, 10 gold, weapons 0 and 1 unlocked as
 * primary and secondary, and 10 hearts. LASTDAY_REWARD is -1, the same default ConvertTime uses
 * for "lastday_reward", so install day 0 counts as a new day and starts the streak at 1.
 */
using UnityEngine;

public class INITIAL_CONTENT {

	public const bool EXPLORER_AVAILABLE = true;
	public const int N_ARM = 1;
	public const int N_REV = 1;
	public const int N_PACK = 1;
	public const int N_IAP = 1;
	public const int N_FLURRY = 1;
	public static readonly string[] REWARD_SYSTEMS = { "newRewards", "newnewRewards" };
	public const int REWARD_SYSTEM_USED = 1;
	public const int REWARD_SYSTEM = 1;
	public const int N_ARMAS = 27;
	public const int GIFT_M16 = 1;

	public const int MONEY = 500;
	public const int GOLD = 10;
	public const float RANK = 0f;
	public const int SELECTED_WEAPON_ID = 0;
	public const int PRIMARY_WEAPON_ID = 0;
	public const int SECONDARY_WEAPON_ID = 1;
	public const int WEAPON_0_UNLOCKED = 1;
	public const int WEAPON_1_UNLOCKED = 1;
	public const int TUTORIAL_STATUS = 0;
	public const int IMPROVE_TUTORIAL = 1;
	public const int STATUS_WEAPON_0_ZOOM = 0;
	public const float LAST_SCROLL_ZOOM = 0f;
	public const int ACTUAL_HEARTS = 10;
	public const int LASTDAY_REWARD = -1;
}
