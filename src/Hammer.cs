/// <summary>
/// Breaks every egg on the board at once.
/// </summary>
public class Hammer : SupportItem
{
	protected override SupportItemCode Code { get { return SupportItemCode.Hammer; } }

	protected override float Duration { get { return 0.0f; } }

	protected override void OnActive()
	{
		// Not the nova type, so no drop or touch pause is restored afterwards.
		for(int r = 0; r < GridController.GRID_ROW; r++) {
			for(int c = 0; c < GridController.GRID_COL; c++) {
				CellsController.Instance.ItemEggBreak(r, c, (int)CellType.NORMAL);
			}
		}
	}
}
