// Stand-in for the FingerGestures plug-in: only the event types the game receives.
using UnityEngine;

public static class FingerGestures {
	public enum SwipeDirection { Right = 1, Left = 2, Up = 4, Down = 8 }
	public class Finger { public Vector2 StartPosition, DeltaPosition; }
}

public class FingerEvent { public FingerGestures.Finger Finger = new FingerGestures.Finger(); }
public class FingerDownEvent : FingerEvent {}
public class FingerUpEvent : FingerEvent {}
public class FingerMotionEvent : FingerEvent {}

public class SwipeGesture {
	public Vector2 StartPosition;
	public FingerGestures.SwipeDirection Direction;
}
