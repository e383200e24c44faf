/*
 * Stores integers in PlayerPrefs as strings that hide the value and reveal edits: the bytes are
 * XORed with a SHA-256 of the fixed key plus the pref key, base64-encoded, then followed by "|"
 * and a 12-character HMAC check. GetInt reverses this and returns the default when the string is
 * missing, malformed or fails the check.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

public class EncryptedPlayerPrefs {

	public const int VERSION = 1;
	private const string privateKey = "zH_d34dHunt3r#pr3fs";

	public static void SaveVersion()
	{
		PlayerPrefs.SetInt("encryptedprefs_version", VERSION);
		PlayerPrefs.Save();
	}

	public static void SetInt(string key, int value)
	{
		byte[] data = BitConverter.GetBytes(value);
		byte[] pad = hash(privateKey + key);
		// An int has 4 bytes, so only the first 4 of the 32 hash bytes are used.
		for(int i = 0; i < data.Length; i++) data[i] ^= pad[i];
		string coded = Convert.ToBase64String(data);
		// Each SetInt saves PlayerPrefs at once.
		PlayerPrefs.SetString(key, coded + "|" + check(key, coded));
		PlayerPrefs.Save();
	}

	public static int GetInt(string key, int defaultvalue = 0)
	{
		string[] parts = PlayerPrefs.GetString(key).Split('|');
		// A missing key reads as an empty string, which splits into one part, so the default is
		// returned.
		if(parts.Length != 2 || parts[1] != check(key, parts[0])) return defaultvalue;
		byte[] data = Convert.FromBase64String(parts[0]);
		byte[] pad = hash(privateKey + key);
		for(int i = 0; i < data.Length; i++) data[i] ^= pad[i];
		return BitConverter.ToInt32(data, 0);
	}

	static byte[] hash(string text)
	{
		using(SHA256 sha = SHA256.Create()) return sha.ComputeHash(Encoding.UTF8.GetBytes(text));
	}

	/// <summary>
	/// The HMAC covers both the key and the coded text, so coded text copied from another key fails
	/// the check.
	/// </summary>
	static string check(string key, string coded)
	{
		using(HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(privateKey)))
			return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(key + ":" + coded))).Substring(0, 12);
	}
}
