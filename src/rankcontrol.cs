using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the player's rank (saved as "rank") and counts it up when a mission raises it.
/// </summary>
public class rankcontrol : MonoBehaviour {

	private tk2dTextMesh rank_text;
	public float actual_rank;

	void Start () {
		rank_text = GetComponent<tk2dTextMesh>();
		actual_rank = SaveLoadData.loadFloat("rank", 0);
		show(actual_rank);
	}

	/// <summary>
	/// Adds cantidad to the saved rank; the shown value climbs to it in tiempo seconds.
	/// </summary>
	public void suma(float cantidad, float tiempo, bool guardar){
		float desde = SaveLoadData.loadFloat("rank", 0);
		actual_rank = desde + cantidad;
		SaveLoadData.saveFloat("rank", actual_rank, guardar);
		StopAllCoroutines();
		StartCoroutine(sumando(desde, tiempo));
	}

	IEnumerator sumando(float desde, float tiempo){
		for(float t = 0; t < tiempo; t += Time.deltaTime){
			show(Mathf.Lerp(desde, actual_rank, t / tiempo));
			yield return 0;
		}
		show(actual_rank);
	}

	void show(float rank){
		if(!rank_text)
			return;
		rank_text.text = Mathf.FloorToInt(rank) + "";
		rank_text.Commit();
	}
}
