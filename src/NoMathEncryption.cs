using UnityEngine;
using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Saves values in PlayerPrefs encoded, so they are neither plain nor editable text: the value and
/// a key-derived check are masked with a key-derived stream and stored as base64. A stored value
/// that does not decode or fails its check reads as the default.
/// </summary>
public class NoMathEncryption
{
	const string kSalt = "NoMathEncryption";
	const char kSeparator = '|';

	public static int GetInt(string inKey, int inDefault = 0)
	{
		int value;
		string text = GetString(inKey, null);
		if(text == null || !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			return inDefault;
		}
		return value;
	}

	public static void SetInt(string inKey, int inValue)
	{
		SetString(inKey, inValue.ToString(CultureInfo.InvariantCulture));
	}

	public static string GetString(string inKey, string inDefault)
	{
		if(!PlayerPrefs.HasKey(inKey))
		{
			return inDefault;
		}
		byte[] bytes;
		try
		{
			bytes = Convert.FromBase64String(PlayerPrefs.GetString(inKey));
		}
		catch(FormatException)
		{
			return inDefault;
		}
		Mask(inKey, bytes);
		string text;
		try
		{
			text = new UTF8Encoding(false, true).GetString(bytes);
		}
		catch(ArgumentException)
		{
			return inDefault;
		}
		int split = text.LastIndexOf(kSeparator);
		if(split < 0)
		{
			return inDefault;
		}
		string value = text.Substring(0, split);
		if(text.Substring(split + 1) != GetCheck(inKey, value))
		{
			return inDefault;
		}
		return value;
	}

	public static void SetString(string inKey, string inValue)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(inValue + kSeparator + GetCheck(inKey, inValue));
		Mask(inKey, bytes);
		PlayerPrefs.SetString(inKey, Convert.ToBase64String(bytes));
	}

	/// <summary>
	/// FNV-1a hash of the salted key and text.
	/// </summary>
	static uint GetHash(string inKey, string inText)
	{
		uint hash = 2166136261;
		foreach(byte b in Encoding.UTF8.GetBytes(kSalt + inKey + kSeparator + inText))
		{
			hash = (hash ^ b) * 16777619;
		}
		return hash;
	}

	static string GetCheck(string inKey, string inValue)
	{
		return GetHash(inKey, inValue).ToString("x8");
	}

	/// <summary>
	/// XORs with a stream seeded by the key; applying it twice gives the bytes back.
	/// </summary>
	static void Mask(string inKey, byte[] inBytes)
	{
		uint state = GetHash(inKey, string.Empty);
		for(int i = 0; i < inBytes.Length; i++)
		{
			state = state * 1664525 + 1013904223;
			inBytes[i] ^= (byte) (state >> 24);
		}
	}
}
