/*
 * Copies one value from a named loader's XML into a stat: Awake subscribes to the
 * NoNetworkLoadData whose mName matches, and on load the text of node mTag is parsed into the
 * first assigned stat, checked in the order int, float, string, bool.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

public class NoNetworkDataStat : MonoBehaviour 
{
	public bool mIsInitialOverride = false;
	public string mTag;
	public string mNoLoadDataName = string.Empty;
	public NoStatBool mBoolStat;
	public NoStatInt mIntStat;
	public NoStatFloat mFloatStat;
	public NoStatString mStringStat;

	void Awake()
	{
		NoNetworkLoadData[] aDatas = FindObjectsOfType(typeof(NoNetworkLoadData)) as NoNetworkLoadData[];

		for(int i0 = 0; i0 < aDatas.Length; i0++)
		{
			if(aDatas[i0].mName == mNoLoadDataName)
			{
				aDatas[i0].HandleDataLoaded += OnDataLoaded;
				break;
			}
		}
	}

	void OnDataLoaded(XmlDocument inXML)
	{
		if(mIntStat != null)
		{
			if(NoFileXML.IsTagInXML(mTag, inXML))
			{
				// Only the int stat honours mIsInitialOverride; the others always call SetStat.
				if(mIsInitialOverride)
				{
					mIntStat.OverrideInitial(int.Parse(NoFileXML.GetXmlNodeString(mTag, inXML)));
				}
				else
				{
					mIntStat.SetStat(int.Parse(NoFileXML.GetXmlNodeString(mTag, inXML)), true);
				}
			}
		}
		else if(mFloatStat != null)
		{
			if(NoFileXML.IsTagInXML(mTag, inXML))
			{
				// Invariant culture, so "1.5" parses the same under every device locale.
				mFloatStat.SetStat(float.Parse(NoFileXML.GetXmlNodeString(mTag, inXML), CultureInfo.InvariantCulture), true);
			}
		}
		else if(mStringStat != null)
		{
			if(NoFileXML.IsTagInXML(mTag, inXML))
			{
				mStringStat.SetStat(NoFileXML.GetXmlNodeString(mTag, inXML), true);
			}
		}
		else if(mBoolStat != null)
		{
			if(NoFileXML.IsTagInXML(mTag, inXML))
			{
				mBoolStat.SetStat(bool.Parse(NoFileXML.GetXmlNodeString(mTag, inXML)), true);
			}
		}
	}
}
