/// <summary>
/// Slows the drops for a while.
/// </summary>
public class Fan : SupportItem
{
	protected override SupportItemCode Code { get { return SupportItemCode.Fan; } }

	protected override void OnActive()
	{
		PuzzleController.Instance.ChangeDropSpeed();
	}

	protected override void OnEnd()
	{
		PuzzleController.Instance.ResetDropSpeed();
	}
}
