/*
 * Runs an enumerator as a coroutine on the owner and keeps each value it yields in result, so once
 * it ends result holds the last one.
 */
using UnityEngine;
using System.Collections;

public class CoroutineWrapper {

	public Coroutine coroutine;
	public object result;
	private IEnumerator target;

	public CoroutineWrapper(MonoBehaviour owner, IEnumerator target)
	{
		this.target = target;
		coroutine = owner.StartCoroutine(Run());
	}

	private IEnumerator Run()
	{
		while(target.MoveNext())
		{
			result = target.Current;
			yield return result;
		}
	}
}
