// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, Transform and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			m_GameObject.SendMessage(methodName, value, options);
		}

		// Its object became active in the hierarchy: Awake the first time, then OnEnable.
		internal void Wake()
		{
			if (!m_Awoken) { m_Awoken = true; Messages.Call(this, "Awake"); }
			if (this is Behaviour b && b.m_Enabled && m_GameObject.m_WasActive && !m_Destroyed) Messages.Call(this, "OnEnable");
		}

		internal void Sleep()
		{
			if (m_Awoken && this is Behaviour b && b.m_Enabled) Messages.Call(this, "OnDisable");
			Host.StopRoutines(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_Awoken && m_GameObject.m_WasActive && !m_Destroyed) Messages.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object r;
			Messages.Invoke(this, methodName, value, out r);
			return StartCoroutine(r as IEnumerator);
		}
		public void StopAllCoroutines() { Host.StopRoutines(this); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Finished, m_Stopped;
		internal int m_Kind, m_Frame; // kind: 0 next frame, 1 time, 2 end of frame, 3 another coroutine
		internal double m_At;
		internal Coroutine m_Wait;
	}

	public sealed class WaitForSeconds
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	// World position = parent position + parent scale × local position; rotation is kept, not applied.
	public sealed class Transform : Component
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one, m_LocalEuler;

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 p = position;
				if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
				m_Parent = value;
				if ((object)value != null) value.m_Children.Add(this);
				position = p;
				gameObject.Sync();
			}
		}
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = value; } }
		public Vector3 lossyScale { get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
			set
			{
				if ((object)m_Parent == null) { m_LocalPosition = value; return; }
				Vector3 s = m_Parent.lossyScale, d = value - m_Parent.position;
				m_LocalPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}
		public Vector3 eulerAngles
		{
			// Parent and local angles are summed per axis without wrapping; Unity composes the
			// rotations and reports angles from 0 to 360.
			get { return (object)m_Parent == null ? m_LocalEuler : m_Parent.eulerAngles + m_LocalEuler; }
			set { m_LocalEuler = (object)m_Parent == null ? value : value - m_Parent.eulerAngles; }
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		// Direct children, inactive ones too; "a/b" goes down a path.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.m_Children.Find(c => c.name == part);
				if ((object)t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
	}
}
