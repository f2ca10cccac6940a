/*
 * Downloads an XML file once per application run and hands it to listeners: the first instance to
 * start with mIsDataLoadedOnFisrtStart set fetches the base address plus mXML, keeps the text in
 * static sData shared by all instances, and raises HandleDataLoaded with a parsed document.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class NoNetworkLoadData : MonoBehaviour 
{
	const string kURL = "http://games.example/";
	const string kRunOnlyOnceKey = "NoLoadData:IsDataLoadedOnlyOnce:HasRun";

	public delegate void OnDataLoaded(XmlDocument inXML);

	public event OnDataLoaded HandleDataLoaded;
	
	public bool mIsDebug = false;
	public bool mIsDataLoadedOnFisrtStart = true;
	public bool mIsDataLoadedOnlyOnce = true;
	public string mXML = ".xml";
	public string mName = string.Empty;
	
	static bool sIsFirstStart = true;
	static string sData = string.Empty;
	
	public string data{ get{ return sData;}}
	
	void Start()
	{
		//check if we load the data only once and we're not allowed to load for the first time
		if(mIsDataLoadedOnlyOnce && PlayerPrefs.GetInt(kRunOnlyOnceKey, 0) == 1)
		{
			// The PlayerPrefs flag is written only after a parsed document reached at least one
			// listener, so a failed or unheard load is tried again on a later launch.
			return;
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}
		
		if(sIsFirstStart && mIsDataLoadedOnFisrtStart)
		{
			// Cleared before the request, so a failed download is not retried in this run.
			sIsFirstStart = false;
			StartCoroutine(GetData(kURL+mXML));
		}
	}
	
	IEnumerator GetData(string inURL)
	{
		WWW request = new WWW(inURL);
		yield return request;
		
		if(request.error != null)
		{
			Debug.LogWarning("NoLoadData: Something went wrong with the url request");
		}
		else
		{
			sData = request.text;
			
			if(mIsDebug)
			{
				Debug.Log(inURL);
				Debug.Log(request.text);
			}
			
			XmlDocument aXML = NoFileXML.GetXml(sData);
			
			if(aXML != null && HandleDataLoaded != null)
			{
				HandleDataLoaded(NoFileXML.GetXml(sData));
				if(mIsDataLoadedOnlyOnce)
				{
					PlayerPrefs.SetInt(kRunOnlyOnceKey, 1);
				}
			}
			
			if(aXML == null)
			{
				Debug.LogWarning("NoLoadData: failed to load a propper xml");
			}
		}
	}
	
	public string GetRawData()
	{
		return sData;
	}
}
