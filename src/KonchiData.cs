using System.Xml.Serialization;

/// <summary>
/// Description of one konchi (Data/Konchi.xml, root ArrayOfKonchi, in id order from 1).
/// </summary>
[XmlType("Konchi")]
public class KonchiDetailData
{
	[XmlAttribute] public int Rarity;
	[XmlAttribute] public string JapName;
	[XmlAttribute] public string JapCm;

	/// <summary>
	/// Index = id - 1.
	/// </summary>
	public static KonchiDetailData[] Load()
	{
		return LoadXml.LoadXmlFromResource<KonchiDetailData[]>("Data/Konchi");
	}
}

/// <summary>
/// Which parts of one konchi the player has collected.
/// </summary>
public class KonchiCollectionData
{
	public bool HeadAvaiable;
	public bool BodyAvaiable;
}
