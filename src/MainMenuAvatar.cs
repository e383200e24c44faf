using UnityEngine;

/// <summary>
/// The character on the main menu; its Animator plays the pose of the weapon on show.
/// </summary>
public class MainMenuAvatar : MonoBehaviour {

	public Animator Anim {
		get { return GetComponentInChildren<Animator>(); }
	}
}
