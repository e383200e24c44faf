/*
 * Declares one operation that cuts an object by a world-space plane, returning game objects.
 */
using UnityEngine;

public interface ISliceable
{
	GameObject[] Slice(Vector3 positionInWorldSpace, Vector3 normalInWorldSpace);
}
