using System.Collections.Generic;

/// <summary>
/// Every Timer by tag; driven by PuzzleController.FixedUpdate in hundredths of a second.
/// Unknown tags are ignored.
/// </summary>
public static class TimerManager
{
	private static Dictionary<string, Timer> m_Timers = new Dictionary<string, Timer>();

	public static void Init()
	{
		Clear();
	}

	public static void Clear()
	{
		m_Timers.Clear();
	}

	public static void Add(Timer timer)
	{
		m_Timers[timer.Tag] = timer;
	}

	public static void Update(float ticks)
	{
		// A copy, since a tick may add timers or Clear() them all.
		List<Timer> timers = new List<Timer>(m_Timers.Values);
		foreach(Timer t in timers) {
			Timer current;
			if(m_Timers.TryGetValue(t.Tag, out current) && current == t) {
				t.Update(ticks);
			}
		}
	}

	public static void StartTimer(string tag)
	{
		Timer t;
		if(m_Timers.TryGetValue(tag, out t)) {
			t.Start();
		}
	}

	public static void StopTimer(string tag)
	{
		Timer t;
		if(m_Timers.TryGetValue(tag, out t)) {
			t.Stop();
		}
	}

	public static bool IsRunning(string tag)
	{
		Timer t;
		return m_Timers.TryGetValue(tag, out t) && t.IsRunning;
	}

	public static void ChangeInterval(string tag, float interval)
	{
		Timer t;
		if(m_Timers.TryGetValue(tag, out t)) {
			t.Interval = interval;
		}
	}

	/// <summary>
	/// Interval times factor, e.g. 2.0 doubles it.
	/// </summary>
	public static void ChangeIntervalByPercent(string tag, float factor)
	{
		Timer t;
		if(m_Timers.TryGetValue(tag, out t)) {
			t.Interval *= factor;
		}
	}

	/// <summary>
	/// Pauses the running timers only; ResumeAll restarts them where they were.
	/// </summary>
	public static void PauseAll()
	{
		foreach(Timer t in m_Timers.Values) {
			t.Pause();
		}
	}

	public static void ResumeAll()
	{
		foreach(Timer t in m_Timers.Values) {
			t.Resume();
		}
	}
}
