using System.Xml;

/// <summary>
/// XML helpers.
/// </summary>
public class NoFileXML
{
	/// <summary>
	/// Parses the text; null when it is not well-formed XML.
	/// </summary>
	public static XmlDocument GetXml(string inText)
	{
		if(string.IsNullOrEmpty(inText))
		{
			return null;
		}
		XmlDocument doc = new XmlDocument();
		try
		{
			doc.LoadXml(inText);
		}
		catch(XmlException)
		{
			return null;
		}
		return doc;
	}

	public static bool IsTagInXML(string inTag, XmlDocument inDoc)
	{
		return inDoc.GetElementsByTagName(inTag).Count > 0;
	}

	/// <summary>
	/// Text of the first element named inTag; null when there is none.
	/// </summary>
	public static string GetXmlNodeString(string inTag, XmlDocument inDoc)
	{
		XmlNodeList nodes = inDoc.GetElementsByTagName(inTag);
		return nodes.Count > 0 ? nodes[0].InnerText : null;
	}
}
