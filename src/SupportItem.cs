using UnityEngine;

/// <summary>
/// The effect of a support item button. Active() marks the item active in SupportItemController
/// while the effect lasts.
/// </summary>
public abstract class SupportItem : MonoBehaviour
{
	// "A while": 1000 ticks of 1/100 s = 10 s, on a Timer so a pause holds it.
	protected const float DURATION = 1000.0f;

	public int Id;		// index of the button in SupportItemController

	/// <summary>
	/// Also true while the game is starting or over, so a click then uses nothing.
	/// </summary>
	public bool IsActive {
		get {
			PuzzleController pc = PuzzleController.Instance;
			return m_IsActive || pc == null || pc.IsIniting || pc.IsEndGame;
		}
	}

	private bool m_IsActive;

	protected abstract SupportItemCode Code { get; }

	/// <summary>
	/// Ticks the effect lasts; 0 for an item that acts at once.
	/// </summary>
	protected virtual float Duration { get { return DURATION; } }

	private string m_Tag;

	public void Active()
	{
		if(IsActive) {
			return;
		}

		m_IsActive = true;
		SupportItemController.Instance.AddActive(Code);
		OnActive();

		if(Duration <= 0.0f) {
			End();
			return;
		}

		if(m_Tag == null) {
			m_Tag = TagGenerator.Generate(Tag.SUPPORT_ITEM);
		}
		Timer t = new Timer(m_Tag, Duration, true);
		t.TimerTick = End;
		t.Start();
	}

	void End()
	{
		m_IsActive = false;
		SupportItemController.Instance.RemoveActive(Code);
		OnEnd();
	}

	protected abstract void OnActive();

	protected virtual void OnEnd()
	{
	}
}
