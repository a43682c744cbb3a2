// Stand-in for the Unity engine (not Unity itself): the object model that the game's scripts use,
// GameObject, Component, Behaviour, MonoBehaviour and Transform, run headless by Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// This returns the bare name, whereas Unity's Object.ToString adds the type in
		/// parentheses.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DestroyObject(Object obj) { Engine.Destroy(obj, 0f); }
		public static Object FindObjectOfType(Type type) { return Engine.FindObjectOfType(type); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool inScene;
		readonly Transform ownTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			ownTransform = new Transform();
			Attach(ownTransform);
			if (inScene) Engine.Register(this);
		}

		internal void Attach(Component c) { c.owner = this; components.Add(c); }

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, was);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in ownTransform.children.ToArray()) child.gameObject.CollectInChildren(list, includeInactive);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return ownTransform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (!c.destroyed && c is MonoBehaviour) Engine.Call(c, methodName, value);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return owner.renderer; } }
		public Collider2D collider2D { get { return owner.collider2D; } }
		public Rigidbody2D rigidbody2D { get { return owner.rigidbody2D; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour && owner != null && owner.activeInHierarchy && owner.inScene)
					Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				Quaternion worldRotation = rotation;
				bool was = owner.activeInHierarchy;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				rotation = worldRotation;
				Engine.ActiveChanged(owner, was);
			}
		}

		public Vector3 position
		{
			// The world position only adds the parent's position here; Unity also applies the
			// parent's rotation and scale, so a child of a rotated or scaled parent lands
			// elsewhere in Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			// This mirrors the getter by only subtracting the parent's position; it undoes no
			// rotation or scale as Unity would.
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
