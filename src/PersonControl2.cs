using UnityEngine;

/// <summary>
/// A character the link triggers can attach: linked, it stays on the point of the car, boat or
/// platform it was linked to, as SpawnLinkMove does, until it dies.
/// </summary>
public class PersonControl2 : MonoBehaviour {

	public bool isdead;
	public bool linkMovementBool;
	public bool linkRotationBool;
	public Transform linkMovementTransform;
	public bool islinktobarco;
	public Transform barcotransf;

	void LateUpdate () {
		Transform t = islinktobarco ? barcotransf : (linkMovementBool ? linkMovementTransform : null);
		if(isdead || !t)
			return;
		transform.position = t.position;
		if(linkRotationBool)
			transform.rotation = t.rotation;
	}
}
