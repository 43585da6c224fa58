using UnityEngine;
using System.IO;
using System.Xml.Serialization;

public static class LoadXml
{
	/// <summary>
	/// Deserializes the TextAsset at path (under Resources, no extension).
	/// </summary>
	public static T LoadXmlFromResource<T>(string path)
	{
		TextAsset asset = Resources.Load<TextAsset>(path);
		if(asset == null) {
			Debug.LogError("LoadXml: " + path + " not found");
			return default(T);
		}

		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using(StringReader reader = new StringReader(asset.text)) {
			return (T)serializer.Deserialize(reader);
		}
	}
}
