using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses instances of the prefabs in one Resources folder. An instance is handed out inactive and
/// comes back through its NoPoolInstance.
/// </summary>
public class NoPool : MonoBehaviour
{
	string mFolder = string.Empty;
	Dictionary<string, List<NoPoolInstance>> mInstances = new Dictionary<string, List<NoPoolInstance>>();

	/// <summary>
	/// inFolder is the Resources folder that the names are looked up in.
	/// </summary>
	public void Init(string inFolder)
	{
		mFolder = inFolder;
	}

	/// <summary>
	/// A free instance of the named prefab; with none free, a new one when inIsCreate, else null.
	/// </summary>
	public GameObject GetGameObject(string inName, bool inIsCreate)
	{
		List<NoPoolInstance> instances;
		if(!mInstances.TryGetValue(inName, out instances))
		{
			instances = new List<NoPoolInstance>();
			mInstances[inName] = instances;
		}
		// Instances destroyed with whatever they were parented to are dropped.
		instances.RemoveAll(item => item == null);
		for(int i = 0; i < instances.Count; i++)
		{
			if(instances[i].mIsFree)
			{
				instances[i].mIsFree = false;
				return instances[i].gameObject;
			}
		}
		if(!inIsCreate)
		{
			return null;
		}
		GameObject template = Resources.Load(mFolder + "/" + inName) as GameObject;
		if(template == null)
		{
			Debug.LogWarning("NoPool: no prefab " + mFolder + "/" + inName);
			return null;
		}
		GameObject go = Instantiate(template) as GameObject;
		go.SetActive(false);
		NoPoolInstance instance = go.AddComponent<NoPoolInstance>();
		instances.Add(instance);
		return go;
	}
}
