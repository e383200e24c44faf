using UnityEngine;

/// <summary>
/// Turns the star behind an offer round and round (the iTween OfferUIPanel restarts).
/// </summary>
public class RotateStar : MonoBehaviour {

	public float time = 10;

	void Start () {
		iTween.RotateAdd(gameObject, iTween.Hash("z", -360, "time", time, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
	}
}
