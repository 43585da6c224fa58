using System;

/// <summary>
/// A timer counted in ticks (hundredths of a second) by TimerManager.Update. A new timer is
/// registered stopped under its tag, replacing any timer of that tag.
/// </summary>
public class Timer
{
	public Action TimerTick;

	private string m_Tag;
	private float m_Interval;
	private bool m_Once;
	private float m_Elapsed;
	private bool m_IsRunning;
	private bool m_IsPaused;

	public string Tag { get { return m_Tag; } }
	public float Interval { get { return m_Interval; } set { m_Interval = value; } }
	public bool IsRunning { get { return m_IsRunning; } }

	public Timer(string tag, float interval) : this(tag, interval, false)
	{
	}

	public Timer(string tag, float interval, bool once)
	{
		m_Tag = tag;
		m_Interval = interval;
		m_Once = once;
		TimerManager.Add(this);
	}

	/// <summary>
	/// Starts from zero.
	/// </summary>
	public void Start()
	{
		m_Elapsed = 0.0f;
		m_IsRunning = true;
		m_IsPaused = false;
	}

	public void Stop()
	{
		m_IsRunning = false;
		m_IsPaused = false;
	}

	/// <summary>
	/// Stops a running timer, keeping its elapsed time for Resume.
	/// </summary>
	public void Pause()
	{
		if(m_IsRunning) {
			m_IsRunning = false;
			m_IsPaused = true;
		}
	}

	public void Resume()
	{
		if(m_IsPaused) {
			m_IsPaused = false;
			m_IsRunning = true;
		}
	}

	public void Update(float ticks)
	{
		if(!m_IsRunning) {
			return;
		}

		m_Elapsed += ticks;
		if(m_Elapsed < m_Interval) {
			return;
		}

		// State is settled before the tick, which may restart or stop this timer.
		m_Elapsed -= m_Interval;
		if(m_Once) {
			m_IsRunning = false;
		}

		if(TimerTick != null) {
			TimerTick();
		}
	}
}
