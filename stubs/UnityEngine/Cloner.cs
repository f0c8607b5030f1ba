// Stand-in for UnityEngine (the engine is absent): Instantiate (clones a hierarchy and its serialized fields,
// remapping references inside the clone) and the blank placeholders that stand in for prefab content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const int MaxPlaceholderDepth = 3;
		static int depth;

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? at)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			bool placeholder = src.isAsset || src.placeholder;
			GameObject clone = CloneTree(src, map, placeholder);
			clone.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && c.GetType() != typeof(Transform)) CopyFields(c, (Component)pair.Value, map);
			Transform t = clone.transform;
			if (at.HasValue)
			{
				t.SetParent(parent, true);
				t.position = at.Value.pos; t.rotation = at.Value.rot;
			}
			else if (parent != null) t.SetParent(parent, worldPositionStays);
			if (clone.activeInHierarchy) Player.Activate(clone);
			return original is GameObject ? (Object)clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, bool placeholder)
		{
			var go = new GameObject(src.name, false) { layer = src.layer, tag = src.tag, placeholder = placeholder };
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			if (src.transform.GetType() != typeof(Transform)) go.AddComponent(src.transform.GetType());
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				if (c is Behaviour b) ((Behaviour)nc).SetEnabledSilently(b.enabled);
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CloneTree(child.gameObject, map, placeholder);
				cc.transform.SetParentSilently(go.transform);
			}
			return go;
		}

		internal static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

		internal static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static bool IsBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Unity copies the serialized state (the stand-in's own components: all their state); references into the
		// cloned hierarchy point at the clones.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); !IsBase(t); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (stub || IsSerialized(f))) f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map != null && map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			// a serializable class is copied by value, as Unity does, to Unity's depth of ten (deeper, shared)
			if (t.IsClass && !(v is Delegate) && !(v is string) && (t.Assembly == typeof(Object).Assembly || t.IsSerializable) && depth < 10)
			{
				object copy = memberwiseClone.Invoke(v, null);
				depth++;
				try { CopyFields(v, copy, map); }
				finally { depth--; }
				return copy;
			}
			return v;
		}

		internal static Transform MakeBlankChild(Transform parent, string name)
		{
			var go = new GameObject(name, false) { placeholder = true, layer = parent.gameObject.layer, placeholderDepth = parent.gameObject.placeholderDepth };
			go.transform.SetParentSilently(parent);
			if (parent.GetType() != typeof(Transform)) go.AddComponent(parent.GetType());
			if (go.activeInHierarchy) Player.Activate(go);
			return go.transform;
		}

		// Serialized fields that are still null when a component of a prefab-made object wakes get blank placeholders;
		// not a field that holds a game view made from its own prefab (a type with a static method returning it, as
		// X.create()): such a link is set at run time, and a placeholder view would wake and act.
		internal static void FillPlaceholders(Component c)
		{
			GameObject go = c.gameObject;
			if (!go.placeholder) return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (v is Object o ? Object.Alive(o) : v != null) continue;
				if (ft == typeof(string)) { f.SetValue(c, ""); continue; }
				if (ft.IsArray) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
				if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
				if (go.placeholderDepth >= MaxPlaceholderDepth) continue;
				if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
				{
					if (ft.IsAbstract || ft.Assembly != typeof(Object).Assembly && ft.GetMethods(BindingFlags.Public | BindingFlags.Static).Any(m => m.ReturnType == ft)) continue;
					Transform child = go.transform.Find(f.Name);
					child.gameObject.placeholderDepth = go.placeholderDepth + 1;
					f.SetValue(c, ft == typeof(GameObject) ? (object)child.gameObject : child.gameObject.GetComponent(ft));
				}
				else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract)
					f.SetValue(c, Resources.Blank(ft, f.Name));
			}
		}
	}
}
