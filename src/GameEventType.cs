using UnityEngine;

// Enum defining all events that are not directly related with weapons, but they
// are ued for dailies progress.
public enum GameEventType
{
	/// <summary>
	/// Game events that feed dailies progress; the order sets each value.
	/// </summary>
	ZOMBIE_KILLED,
	HOLLOW_BULLET,
	DOG,
	RADAR,
	SPANKY,
	MISSION_COMPLETED
}
