/// <summary>
/// Clears the board.
/// </summary>
public class Bomber : SupportItem
{
	protected override SupportItemCode Code { get { return SupportItemCode.Bomber; } }

	protected override float Duration { get { return 0.0f; } }

	protected override void OnActive()
	{
		PuzzleController.Instance.ClearGrid();
	}
}
