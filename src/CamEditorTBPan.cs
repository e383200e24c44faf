using UnityEngine;

/// <summary>
/// The level editor's panning camera.
/// </summary>
public class CamEditorTBPan : MonoBehaviour {

	public float flytime = 1f;

	public void FlyTo(Vector3 position)
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", position, "time", flytime));
	}
}
