using System.Xml.Serialization;

/// <summary>
/// Layout of one grid size (Data/Grid/GridN.xml), in world units.
/// </summary>
public class GridSizeData
{
	[XmlAttribute] public float SelectFrameScale;
	[XmlAttribute] public float ItemScale;
	[XmlAttribute] public float Offset;			// added to the cell width between columns
	[XmlAttribute] public float StartX;
	[XmlAttribute] public float StartY;			// y of the bottom row
	[XmlAttribute] public float BoundHeight;	// step between rows
}
