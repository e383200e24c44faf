using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mission's zombies (their places and their PersonControl2) and humans.
/// </summary>
public class createmutantes : MonoBehaviour {

	public List<Transform> zombiestr;
	public List<Transform> humanstr;
	public List<PersonControl2> zombiesPersonControl;
}
