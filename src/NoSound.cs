using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's sounds: each child AudioSource is a sound named after its object. Sources keep
/// their names when a script moves them elsewhere in the scene.
/// </summary>
public class NoSound : MonoBehaviour
{
	public static NoSound sInstance;

	Dictionary<string, AudioSource> mSources = new Dictionary<string, AudioSource>();

	void Awake()
	{
		sInstance = this;
		for(int i = 0; i < transform.childCount; i++)
		{
			AudioSource source = transform.GetChild(i).GetComponent<AudioSource>();
			if(source != null)
			{
				mSources[source.name] = source;
			}
		}
	}

	void OnDestroy()
	{
		if(sInstance == this)
		{
			sInstance = null;
		}
	}

	/// <summary>
	/// Null when there is no such sound, or its object was destroyed.
	/// </summary>
	public AudioSource GetAudioSource(string inName)
	{
		AudioSource source;
		if(mSources.TryGetValue(inName, out source) && source != null)
		{
			return source;
		}
		return null;
	}

	public void Play(string inName)
	{
		AudioSource source = GetPlayable(inName);
		if(source != null)
		{
			source.Play();
		}
	}

	/// <summary>
	/// Plays the sound from inPos.
	/// </summary>
	public void Play(string inName, Vector3 inPos)
	{
		AudioSource source = GetPlayable(inName);
		if(source != null)
		{
			source.transform.position = inPos;
			source.Play();
		}
	}

	/// <summary>
	/// Plays the sound at the pitch inPitch.
	/// </summary>
	public void Play(string inName, float inPitch)
	{
		AudioSource source = GetPlayable(inName);
		if(source != null)
		{
			source.pitch = inPitch;
			source.Play();
		}
	}

	public void Stop(string inName)
	{
		AudioSource source = GetPlayable(inName);
		if(source != null)
		{
			source.Stop();
		}
	}

	AudioSource GetPlayable(string inName)
	{
		AudioSource source = GetAudioSource(inName);
		if(source == null)
		{
			Debug.LogWarning("NoSound: no sound " + inName);
		}
		return source;
	}
}
