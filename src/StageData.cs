using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One stage of Data/Stage.xml (root ArrayOfStage).
/// </summary>
[XmlType("Stage")]
public class StageData
{
	public StageDescriptionData Description;
	public StageContentGeneralData General;
	[XmlArrayItem("F")]
	public List<StageContentFlowData> Flow;
}

public class StageDescriptionData
{
	[XmlAttribute] public int BGId;
	[XmlAttribute] public int GridSize;		// 44, 55, 66 or 77
	[XmlAttribute] public int Tutorial;		// 0 none, else the tutorial image number
	[XmlAttribute] public int LockType;		// 0 open, 1 clear stage Unlock[0], 2 collect konchi Unlock[0..3]
	[XmlAttribute] public int[] Unlock;
	[XmlAttribute] public string StageNameEN;
	[XmlAttribute] public string StageNameJP;
	[XmlAttribute] public string StageCommentEN;
	[XmlAttribute] public string StageCommentJP;
}

public class StageContentGeneralData
{
	[XmlAttribute] public int FirstWave;
	[XmlAttribute] public int GoldenBall;		// pairs needed before the golden balls drop
	[XmlAttribute] public int GoldenBallEggA;
	[XmlAttribute] public int GoldenBallEggB;
	[XmlAttribute] public float InitInterval;
	[XmlAttribute] public float IntervalBecomesShort;
	[XmlAttribute] public float DropSpeed;
	[XmlAttribute] public int Star2ScoreReq;
	[XmlAttribute] public int Star3ScoreReq;
}

/// <summary>
/// One drop. Attributes left out keep the defaults: no egg, any column, a normal konchi.
/// </summary>
public class StageContentFlowData
{
	[XmlAttribute("h")] public int HeadId;
	[XmlAttribute("b")] public int BodyId;
	[XmlAttribute("e")] public int Egg;				// 0 none, 1 soft, 2 hard, 3 stone
	[XmlAttribute("l")] public int DropLine = -1;	// column, -1 any
	[XmlAttribute("t")] public int CellType;		// (int)CellType
	[XmlAttribute("x")] public int Extra;			// unused, 0

	public StageContentFlowData()
	{
	}

	public StageContentFlowData(int headId, int bodyId, int egg, int dropLine, int cellType, int extra)
	{
		HeadId = headId;
		BodyId = bodyId;
		Egg = egg;
		DropLine = dropLine;
		CellType = cellType;
		Extra = extra;
	}
}
