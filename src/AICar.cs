using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A car driven along its path; TriggerLinkCar lists the zombies that climb on it.
/// </summary>
public class AICar : MonoBehaviour {

	[System.NonSerialized]
	public List<PersonControl2> zombies_subidos = new List<PersonControl2>();
}
