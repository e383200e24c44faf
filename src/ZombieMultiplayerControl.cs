using UnityEngine;

/// <summary>
/// Zombie mode: the player's life, the time left and the humans bitten out of the maximum.
/// </summary>
public class ZombieMultiplayerControl : MonoBehaviour {

	public GameObject beZombieUI;
	public float life = 100;
	public float TimerCounterDown = 60;
	public int humanos_maximo;
	public int humanos_mordidos;
}
