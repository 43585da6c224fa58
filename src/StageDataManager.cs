using System.Collections.Generic;

/// <summary>
/// The stages of Data/Stage.xml; stage ids start at 1.
/// </summary>
public static class StageDataManager
{
	private static StageData[] m_Stages;

	private static StageData[] Stages
	{
		get
		{
			if(m_Stages == null) {
				Load();
			}
			return m_Stages;
		}
	}

	public static int NumberStage { get { return Stages.Length; } }

	public static void Load()
	{
		m_Stages = LoadXml.LoadXmlFromResource<StageData[]>("Data/Stage");
	}

	public static StageDescriptionData GetStageDescription(int i)
	{
		return Stages[i - 1].Description;
	}

	public static StageContentGeneralData GetStageContentGeneral(int i)
	{
		return Stages[i - 1].General;
	}

	/// <summary>
	/// A new list of new entries each call, so the caller may change it freely.
	/// </summary>
	public static List<StageContentFlowData> GetStageContentFlow(int i)
	{
		List<StageContentFlowData> flow = new List<StageContentFlowData>();
		foreach(StageContentFlowData f in Stages[i - 1].Flow) {
			flow.Add(new StageContentFlowData(f.HeadId, f.BodyId, f.Egg, f.DropLine, f.CellType, f.Extra));
		}
		return flow;
	}
}
