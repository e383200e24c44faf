/*
 * Converts T to a string and back, returning a new value or filling one.
 */
using UnityEngine;

public interface PlayerPrefsStringDataSerializer<T>
{
	string Save(T data);
	T Load(string source);
	
	void Load(string source, ref T data);
}
