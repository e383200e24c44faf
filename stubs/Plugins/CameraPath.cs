// Stand-in for the Camera Path Bezier plug-in: only the members the game calls; the animator moves its object point to point.
using System.Collections.Generic;
using UnityEngine;

public class CameraPathBezierControlPoint : MonoBehaviour {}

public class CameraPathBezier : MonoBehaviour {
	public Transform target { get; set; }
	public List<CameraPathBezierControlPoint> controlPoints;

	public void ChangePosition(int index, Vector3 position) {
		controlPoints[index].transform.position = position;
	}

	public void ChangePositionAndRotation(int index, Vector3 position, Quaternion rotation) {
		ChangePosition(index, position);
		controlPoints[index].transform.rotation = rotation;
	}

	public void DeletePoint(int index, bool destroyObject) {
		if (destroyObject) Destroy(controlPoints[index].gameObject);
		controlPoints.RemoveAt(index);
	}
}

public class CameraPathBezierAnimator : MonoBehaviour {
	public CameraPathBezier bezier;
	public Transform animationObject;
	public float pathTime = 10f;
	bool playing;
	float percentage;

	public void Play() { playing = true; }
	public void Pause() { playing = false; }
	public void Stop() { playing = false; percentage = 0f; }

	void Update() {
		if (!playing) return;
		percentage = Mathf.Clamp01(percentage + Time.deltaTime / pathTime);
		List<CameraPathBezierControlPoint> points = bezier.controlPoints;
		float f = percentage * (points.Count - 1);
		int i = Mathf.Min((int)f, points.Count - 2);
		Transform a = points[i].transform, b = points[i + 1].transform;
		// In this stub the object travels in straight segments, each taking an equal share of
		// pathTime, whereas the plug-in follows the Bezier curve through the points.
		animationObject.position = Vector3.Lerp(a.position, b.position, f - i);
		if (bezier.target) animationObject.LookAt(bezier.target);
		else animationObject.rotation = Quaternion.Lerp(a.rotation, b.rotation, f - i);
		if (percentage >= 1f) playing = false;
	}
}
