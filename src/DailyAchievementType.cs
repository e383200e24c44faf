using UnityEngine;

// Enum defining all daily achievement types
public enum DailyAchievementType
{
	/// <summary>
	/// Daily achievement kinds; the order sets each value.
	/// </summary>
	KILL_ZOMBIES,
	TIMES_PLAYED,
	USE_OBJECT
}
