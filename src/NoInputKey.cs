using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-scene key bindings: calls a handler when a key goes down or up. The object belongs to the
/// scene, so its bindings end when the next level loads.
/// </summary>
public class NoInputKey : MonoBehaviour
{
	public enum Type
	{
		kDown,
		kUp
	}

	public delegate void OnKey();

	class Binding
	{
		public KeyCode mKey;
		public Type mType;
		public OnKey mOnKey;
		public bool mIsRemoved;
	}

	static NoInputKey sInstance;

	List<Binding> mBindings = new List<Binding>();

	/// <summary>
	/// Finds or makes this scene's key object; a destroyed one counts as none.
	/// </summary>
	public static NoInputKey Instance()
	{
		if(sInstance == null)
		{
			sInstance = FindObjectOfType<NoInputKey>();
		}
		if(sInstance == null)
		{
			sInstance = new GameObject("NoInputKey").AddComponent<NoInputKey>();
		}
		return sInstance;
	}

	public void AddEvent(KeyCode inKey, Type inType, OnKey inOnKey)
	{
		Binding binding = new Binding();
		binding.mKey = inKey;
		binding.mType = inType;
		binding.mOnKey = inOnKey;
		mBindings.Add(binding);
	}

	/// <summary>
	/// Safe inside a handler: the removed bindings do not fire for the rest of the frame.
	/// </summary>
	public void RemoveAllEvents()
	{
		for(int i = 0; i < mBindings.Count; i++)
		{
			mBindings[i].mIsRemoved = true;
		}
		mBindings.Clear();
	}

	void OnDestroy()
	{
		if(sInstance == this)
		{
			sInstance = null;
		}
	}

	/// <summary>
	/// Runs over a copy, so handlers may add or remove bindings; ones added now wait for the next
	/// frame.
	/// </summary>
	void Update()
	{
		Binding[] bindings = mBindings.ToArray();
		for(int i = 0; i < bindings.Length; i++)
		{
			Binding binding = bindings[i];
			if(binding.mIsRemoved)
			{
				continue;
			}
			bool isKey = binding.mType == Type.kDown ? Input.GetKeyDown(binding.mKey) : Input.GetKeyUp(binding.mKey);
			if(isKey)
			{
				binding.mOnKey();
			}
		}
	}
}
