// Stand-in for the Unity engine's object model: objects, game objects, components, behaviours,
// transforms, messages and coroutines. Plain C#, no engine behind it; the frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName;
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }
		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = GameObject.Copy((original as GameObject) ?? ((Component)original).gameObject, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Register();
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		internal bool registered;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types) {
			this.name = name;
			components.Add(new Transform { gameObjectValue = this });
			if (!Engine.buildingPrefab) Register();
			foreach (Type t in types) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get { return registered && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal void Register() {
			if (registered) return;
			registered = true;
			Engine.objects.Add(this);
			foreach (Transform child in transform.children) child.gameObject.Register();
			if (!Engine.loading) Awaken();
		}

		// Awake and OnEnable for the components of this object and its children now active.
		internal void Awaken() {
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) c.Activate();
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Awaken();
		}

		void Deactivate() {
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelfValue) child.gameObject.Deactivate();
			foreach (Component c in components.ToArray()) c.Deactivate();
		}

		public void SetActive(bool value) {
			if (value == activeSelfValue) return;
			bool was = activeInHierarchy;
			if (!value && was) Deactivate();
			activeSelfValue = value;
			if (value && activeInHierarchy && !Engine.loading) Awaken();
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectValue = this;
			components.Add(c);
			if (registered && !Engine.loading && activeInHierarchy) c.Activate();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal IEnumerable<GameObject> Tree(bool includeInactive) {
			if (!includeInactive && !activeInHierarchy && registered) yield break;
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject go in child.gameObject.Tree(includeInactive)) yield return go;
		}
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			return Tree(includeInactive).SelectMany(go => go.components.OfType<T>()).ToArray();
		}

		public static GameObject Find(string name) {
			// A path with slashes is cut to its last name in this stub, so any active object of
			// that name matches wherever it sits; Unity instead follows the path down the
			// hierarchy.
			if (name.Contains("/")) name = name.Substring(name.LastIndexOf('/') + 1);
			return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy && !go.destroyed);
		}
		public static GameObject FindWithTag(string tag) {
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy && !go.destroyed);
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		// A message sent without an argument reaches only methods without a parameter.
		internal static readonly object NoArgument = new object();
		public void SendMessage(string methodName) { SendMessage(methodName, NoArgument, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, NoArgument, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, NoArgument, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, NoArgument, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (GameObject go in Tree(false).ToArray()) received |= go.Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		internal bool Deliver(string methodName, object value) {
			if (!activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) {
				MethodInfo m = Engine.FindMethod(b.GetType(), methodName, value);
				if (m == null) continue;
				received = true;
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine) b.StartCoroutine(routine);
			}
			return received;
		}

		internal static GameObject Copy(GameObject source, Dictionary<Object, Object> map) {
			bool top = map == null;
			map = map ?? new Dictionary<Object, Object>();
			bool was = Engine.buildingPrefab;
			Engine.buildingPrefab = true;
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue };
			Engine.buildingPrefab = was;
			map[source] = copy;
			Transform ct = copy.transform, st = source.transform;
			ct.localPositionValue = st.localPositionValue; ct.localRotationValue = st.localRotationValue; ct.localScaleValue = st.localScaleValue;
			map[st] = ct;
			foreach (Component c in source.components.Skip(1)) {
				Component cc = c.Clone();
				cc.gameObjectValue = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.children) {
				GameObject cg = Copy(child.gameObject, map);
				cg.transform.parentValue = ct;
				ct.children.Add(cg.transform);
			}
			if (top)
				foreach (Component cc in map.Values.OfType<Component>()) cc.Remap(map);
			return copy;
		}

		internal override void DestroyNow() {
			if (destroyed) return;
			if (activeInHierarchy) Deactivate();
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in components.ToArray()) c.DestroyNow();
			transform.parent?.children.Remove(transform);
			Engine.objects.Remove(this);
			base.DestroyNow();
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectValue;
		internal bool awoken, started, enabledNow;
		public GameObject gameObject { get { return gameObjectValue; } }
		public Transform transform { get { return gameObjectValue.transform; } }
		public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }
		public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

		internal virtual bool IsEnabled { get { return true; } }
		internal void Activate() {
			if (destroyed) return;
			if (!awoken) { awoken = true; Engine.Call(this, "Awake"); }
			if (IsEnabled && !enabledNow && gameObjectValue.activeInHierarchy) { enabledNow = true; Engine.Call(this, "OnEnable"); }
		}
		internal virtual void Deactivate() {
			if (enabledNow) { enabledNow = false; Engine.Call(this, "OnDisable"); }
		}
		internal override void DestroyNow() {
			if (destroyed) return;
			Deactivate();
			if (awoken) Engine.Call(this, "OnDestroy");
			gameObjectValue.components.Remove(this);
			base.DestroyNow();
		}

		internal Component Clone() {
			Component c = (Component)MemberwiseClone();
			c.awoken = c.started = c.enabledNow = false;
			c.ResetCopy();
			return c;
		}
		internal virtual void ResetCopy() { }
		internal void Remap(Dictionary<Object, Object> map) {
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(this);
					if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(this, mapped);
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) {
						Array na = (Array)a.Clone();
						for (int i = 0; i < na.Length; i++)
							if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) na.SetValue(me, i);
						f.SetValue(this, na);
					}
				}
		}

		public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }
		public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectValue.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObjectValue.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { gameObjectValue.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectValue.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectValue.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObjectValue.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObjectValue.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObjectValue.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		internal override bool IsEnabled { get { return enabledValue; } }
		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue == value) return;
				enabledValue = value;
				if (!value) { if (enabledNow) { enabledNow = false; Engine.Call(this, "OnDisable"); } }
				else if (gameObjectValue.registered && !Engine.loading && gameObjectValue.activeInHierarchy) Activate();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines = new List<Coroutine>();
		internal override void ResetCopy() { routines = new List<Coroutine>(); }
		internal override void Deactivate() {
			base.Deactivate();
			routines.Clear();
		}
		internal override void DestroyNow() { routines.Clear(); base.DestroyNow(); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName) {
			Coroutine c = new Coroutine { routine = routine, owner = this, methodName = methodName };
			routines.Add(c);
			c.Resume();
			return c;
		}
		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in routines.Where(r => r.methodName == methodName).ToArray()) c.Stop();
		}
		public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) c.Stop(); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal Func<bool> ready = () => true;
		internal bool endOfFrame;
		internal Coroutine waiter;

		internal void Stop() { done = true; owner.routines.Remove(this); }

		// Runs the routine to its next yield and sets what it waits for.
		internal void Resume() {
			if (done) return;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Stop(); Debug.LogException(e); return; }
			if (done) return;
			// As in the engine, a routine that waits on this one goes on in the same frame.
			if (!more) { Stop(); waiter?.Resume(); return; }
			object y = routine.Current;
			int frame = Engine.frame;
			endOfFrame = y is WaitForEndOfFrame;
			switch (y) {
				case WaitForSeconds w: float until = Time.time + w.seconds; ready = () => Time.time >= until; break;
				case Coroutine c: ready = () => c.done; c.waiter = this; break;
				case WWW www: ready = () => www.isDone; break;
				case AsyncOperation op: ready = () => op.isDone; break;
				case WaitForEndOfFrame _: ready = () => true; break;
				default: ready = () => Engine.frame > frame; break;
			}
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Vector3 localPositionValue;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentValue; }
			set {
				Vector3 p = position; Quaternion r = rotation;
				parentValue?.children.Remove(this);
				parentValue = value;
				value?.children.Add(this);
				position = p; rotation = r;
			}
		}
		public Transform root { get { return parentValue == null ? this : parentValue.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		/// <summary>
		/// Only direct children are matched by their exact name in this stub; Unity also takes a
		/// path such as "a/b" and walks down through the children.
		/// </summary>
		public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
		public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotationValue = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue); } }

		public Vector3 position {
			get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
			set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Rotate(Vector3 euler, Space space) {
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotationValue = localRotationValue * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 point) { LookAt(point, Vector3.up); }
		public void LookAt(Vector3 point, Vector3 worldUp) {
			if (point - position != Vector3.zero) rotation = Quaternion.LookRotation(point - position, worldUp);
		}

		internal override void DestroyNow() { destroyed = true; }
	}

	public enum Space { World, Self }
}
