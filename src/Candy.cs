/// <summary>
/// For a while the creatures drop without an egg (CellsController checks the active flag).
/// </summary>
public class Candy : SupportItem
{
	protected override SupportItemCode Code { get { return SupportItemCode.Candy; } }

	protected override void OnActive()
	{
	}
}
