/// <summary>
/// Records that PlayerDataManager builds from PlayerPrefs: one stage's progress, one item's count.
/// </summary>
public class PlayerStageResultData
{
	public int Id;
	public bool Unlock;
	public int HighScore;
	public int StarNumb;
}

public class PlayerSupportItemData
{
	public SupportItemCode Type;
	public int Quantity;
}
