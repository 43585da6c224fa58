/// <summary>
/// Lengthens the combo window for a while.
/// </summary>
public class StopWatch : SupportItem
{
	protected override SupportItemCode Code { get { return SupportItemCode.StopWatch; } }

	protected override void OnActive()
	{
		PuzzleController.Instance.ChangeTimerInterval();
	}

	protected override void OnEnd()
	{
		PuzzleController.Instance.ResetTimerInterval();
	}
}
