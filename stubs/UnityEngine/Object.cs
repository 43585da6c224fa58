// Stand-in for the Unity engine: Object, GameObject, Instantiate's cloning and message dispatch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string m_Name;
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_Destroyed); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { if (obj) Host.s_Destroy.Add(obj); }
		/// <summary>
		/// Does nothing in this stub, whereas Unity keeps the target alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.s_Objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)src == null) { Object o = (Object)original.MemberwiseClone(); o.m_Name += "(Clone)"; return o; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			copy.Sync();
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_WasActive = false;
			go.m_ActiveSelf = src.m_ActiveSelf;
			Transform t = go.transform, st = src.transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalScale = st.m_LocalScale;
			t.m_LocalEuler = st.m_LocalEuler;
			if ((object)parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				go.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in st.m_Children) CloneTree(ch.gameObject, t, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			// Copies every instance field not marked NonSerialized, including private fields
			// without SerializeField and fields of types that cannot be serialized. Unity's
			// Instantiate copies only serialized fields.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		// References into the cloned hierarchy point to the copies; arrays and lists become new ones.
		static object Remap(object v, Dictionary<object, object> map)
		{
			object m;
			if (v == null) return null;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Array a && a.Rank == 1)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Remap(e, map));
				return n;
			}
			// Any other reference, such as an instance of a serializable class, is shared with the
			// original here. Unity gives the clone its own copy of fields of serializable classes.
			return v;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_WasActive = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.m_GameObject = this;
			m_Components.Add(transform);
			Host.s_Objects.Add(this);
		}

		public Transform transform { get; private set; }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_Destroyed && m_ActiveSelf && ((object)transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Sync();
		}

		// Wakes or sleeps the components of each object whose activeInHierarchy changed.
		internal void Sync()
		{
			if (m_Destroyed) return;
			bool now = activeInHierarchy;
			if (now != m_WasActive)
			{
				m_WasActive = now;
				foreach (Component c in m_Components.ToArray())
				{
					if (m_WasActive != now) break;
					if (now) c.Wake(); else c.Sleep();
				}
			}
			foreach (Transform ch in transform.m_Children.ToArray()) ch.gameObject.Sync();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (m_WasActive) c.Wake();
			return c;
		}
		public Component AddComponent(string className)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(className) ?? asm.GetType("UnityEngine." + className);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
			}
			Debug.LogError("AddComponent: class '" + className + "' not found");
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T) return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var r = new List<T>();
			foreach (Component c in m_Components) if (c is T) r.Add((T)(object)c);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T r = GetComponent<T>();
			if (r != null) return r;
			foreach (Transform ch in transform.m_Children)
			{
				r = ch.gameObject.GetComponentInChildren<T>();
				if (r != null) return r;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			Collect(r, includeInactive);
			return r.ToArray();
		}
		void Collect<T>(List<T> r, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			r.AddRange(GetComponents<T>());
			foreach (Transform ch in transform.m_Children) ch.gameObject.Collect(r, includeInactive);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool found = false;
			foreach (Component c in m_Components.ToArray()) found |= Messages.Call(c, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active objects only, at any depth; "a/b" looks for child b of an object a.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in Host.s_Objects)
			{
				if (go.name != parts[0] || !go.activeInHierarchy || (rooted && (object)go.transform.m_Parent != null)) continue;
				Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
				if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}

	// Unity messages: found by name on the class and its bases (private too), the most derived one called.
	static class Messages
	{
		static Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] r;
			if (s_Cache.TryGetValue((type, name), out r)) return r;
			r = new MethodInfo[0];
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var ms = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) ms.Add(m);
				if (ms.Count > 0) { r = ms.ToArray(); break; }
			}
			return s_Cache[(type, name)] = r;
		}

		// Calls the message on a MonoBehaviour (an IEnumerator result runs as a coroutine); false when it has none.
		internal static bool Call(Component target, string name, object arg = null)
		{
			object r;
			if (!Invoke(target, name, arg, out r)) return false;
			if (r is IEnumerator e) ((MonoBehaviour)target).StartCoroutine(e);
			return true;
		}

		internal static bool Invoke(Component target, string name, object arg, out object result)
		{
			result = null;
			if (!(target is MonoBehaviour)) return false;
			MethodInfo[] ms = Find(target.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = ms[0];
			foreach (MethodInfo c in ms) if ((c.GetParameters().Length == 1) == (arg != null)) m = c;
			try { result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
			catch (ArgumentException e) { Debug.LogError(name + ": " + e.Message); }
			return true;
		}
	}
}
