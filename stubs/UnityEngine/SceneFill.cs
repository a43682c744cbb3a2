// Stand-in for the Unity engine (not Unity itself): what the editor's serialized scenes and prefabs
// supplied. A serialized field (public) of an engine-object type that is still null gets a blank
// object of that type: a child GameObject named after the field carrying that component, filled the
// same way to a bounded depth, or the owner's nearest ancestor of that type (a field whose name says prefab gets a prefab asset outside the scene);
// an asset (Sprite, AudioClip ...) gets a blank one; arrays get blank entries; strings get "".
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class SceneFill
	{
		public static int MaxDepth = 5;
		public static int DefaultArrayLength = 5;
		/// <summary>Arrays of assets and values (sprites, colours ...) that the code indexes by id.</summary>
		public static int AssetArrayLength = 64;
		/// <summary>Array lengths the code relies on, by "Type.field".</summary>
		public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>();
		/// <summary>Fields that hold a prefab although their name does not say so, by "Type.field".</summary>
		public static readonly HashSet<string> PrefabFields = new HashSet<string>();
		/// <summary>Components that the editor put beside the field's own, by "Type.field", or beside a script, by "Type"; a subclass of the field's type takes its place.</summary>
		public static readonly Dictionary<string, Type[]> Carries = new Dictionary<string, Type[]>();
		/// <summary>Fields left null, by "Type.field" (the editor left them empty).</summary>
		public static readonly HashSet<string> Skipped = new HashSet<string>();

		/// <summary>A prefab asset: an object outside the scene, filled, that Instantiate clones.</summary>
		public static GameObject Prefab(string name, params Type[] types)
		{
			GameObject go = new GameObject(name, false);
			foreach (Type t in types) Add(go, t);
			Fill(go, 1);
			return go;
		}
		/// <summary>A scene object, inactive until the builder activates it (then Awake runs).</summary>
		public static GameObject SceneObject(string name, Transform parent, params Type[] types)
		{
			GameObject go = new GameObject(name, true);
			go.active = false;
			if (parent != null) go.transform.parent = parent;
			foreach (Type t in types) Add(go, t);
			return go;
		}

		/// <summary>An object under another one (in its prefab or its scene), carrying that component, filled.</summary>
		public static Component Child(Component parent, string name, Type type)
		{
			GameObject go = new GameObject(name, parent.gameObject.inScene);
			go.transform.parentTransform = parent.transform;
			parent.transform.children.Add(go.transform);
			Component c = type == typeof(Transform) ? go.transform : Add(go, type);
			Fill(go, 1);
			return c;
		}

		public static Component Add(GameObject go, Type type)
		{
			Component c = go.GetComponent(type);
			if (c != null && c.GetType() == type) return c;
			c = go.AddComponent(type);
			if (c is SpriteRenderer) ((SpriteRenderer)c).sprite = new Sprite { name = go.name };
			if (c is TextMesh || c is ParticleSystem) { if (go.GetComponent<Renderer>() == null) go.AddComponent<MeshRenderer>(); }
			else if (c is MonoBehaviour && !(c.GetType().Assembly == typeof(SceneFill).Assembly))
			{
				Type[] with;
				if (Carries.TryGetValue(type.Name, out with)) foreach (Type t in with) Add(go, t);
				if (go.GetComponent<Renderer>() == null) Add(go, typeof(SpriteRenderer));
				if (go.GetComponent<Collider2D>() == null && TakesMouse(type)) go.AddComponent<BoxCollider2D>();
			}
			return c;
		}

		/// <summary>Which scripts the editor gave a collider: those that take mouse messages or that the code hit-tests.</summary>
		public static readonly HashSet<string> Hit = new HashSet<string>();
		static bool TakesMouse(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				if (Hit.Contains(t.Name)) return true;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name.StartsWith("OnMouse")) return true;
			}
			return false;
		}

		/// <summary>Fills every component of the object and of its children.</summary>
		public static void Fill(GameObject go) { Fill(go, 0); }
		static void Fill(GameObject go, int depth)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && c.GetType().Assembly != typeof(SceneFill).Assembly) FillFields(c, depth);
			foreach (Transform child in go.transform.children.ToArray()) Fill(child.gameObject, depth);
		}

		static void FillFields(Component owner, int depth)
		{
			for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					string key = t.Name + "." + f.Name;
					if (Skipped.Contains(key)) continue;
					Type ft = f.FieldType;
					object value = f.GetValue(owner);
					if (ft == typeof(string)) { if (value == null) f.SetValue(owner, ""); continue; }
					if (ft.IsArray)
					{
						Type et = ft.GetElementType();
						if (!Fillable(et) && !et.IsValueType && et != typeof(string)) continue;
						Array array = value as Array;
						int length;
						if (!ArrayLengths.TryGetValue(key, out length)) length = typeof(Component).IsAssignableFrom(et) || et == typeof(GameObject) ? DefaultArrayLength : AssetArrayLength;
						if (array == null || array.Length == 0) array = Array.CreateInstance(et, length);
						for (int i = 0; i < array.Length; i++)
						{
							if (et == typeof(string)) { if (array.GetValue(i) == null) array.SetValue("", i); continue; }
							if (et.IsValueType || (object)array.GetValue(i) != null) continue;
							if (depth < MaxDepth) array.SetValue(Make(owner, f.Name + i, et, key, depth), i);
						}
						f.SetValue(owner, array);
						continue;
					}
					if (!Fillable(ft) || (object)value != null || depth >= MaxDepth) continue;
					f.SetValue(owner, Make(owner, f.Name, ft, key, depth));
				}
		}
		static bool IsPrefab(string key, string field) { return field.ToLowerInvariant().Contains("prefab") || PrefabFields.Contains(key); }
		static bool Fillable(Type t) { return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract || t == typeof(Renderer) || t == typeof(Collider2D); }

		static Object Make(Component owner, string name, Type type, string key, int depth)
		{
			bool prefab = IsPrefab(key, name);
			Type[] carried;
			if (!Carries.TryGetValue(key, out carried)) carried = new Type[0];
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
			{
				Object asset = (Object)Activator.CreateInstance(type);
				asset.name = name;
				return asset;
			}
			if (!prefab && typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(SceneFill).Assembly)
				for (Transform t = owner.transform; t != null; t = t.parent)
				{
					Component above = t.gameObject.GetComponent(type);
					if (above != null && above != owner) return above;
				}
			GameObject go = new GameObject(name, !prefab && owner.gameObject.inScene);
			if (!prefab) { go.transform.parentTransform = owner.transform; owner.transform.children.Add(go.transform); }
			Component c = null;
			if (type == typeof(GameObject) || type == typeof(Transform)) Add(go, typeof(SpriteRenderer));
			else c = Add(go, type == typeof(Renderer) ? typeof(SpriteRenderer) : type == typeof(Collider2D) ? typeof(BoxCollider2D) : type);
			foreach (Type t in carried)
			{
				Component extra = Add(go, t);
				if (c != null && c.GetType() != t && c.GetType().IsAssignableFrom(t)) { c.destroyed = true; go.components.Remove(c); c = extra; }
			}
			Fill(go, depth + 1);
			if (type == typeof(GameObject)) return go;
			if (type == typeof(Transform)) return go.transform;
			return c;
		}
	}
}
