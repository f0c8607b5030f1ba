// Stand-in for UnityEngine (the engine is absent): GameObject, with the prefab placeholder rules of the README.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keptOnLoad;
		// A prefab asset (from Resources): not in the scene, gets no messages.
		internal bool isAsset;
		// Made from a prefab: missing children and components are made on demand (the prefab would have held them).
		internal bool placeholder;
		internal int placeholderDepth;

		public Transform transform { get; internal set; }
		public int layer;
		string _tag = "Untagged";
		/// <summary>
		/// Any string is taken as a tag here, and null becomes Untagged; Unity throws on a tag not
		/// defined in the project.
		/// </summary>
		public string tag { get => _tag; set => _tag = value ?? "Untagged"; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asAsset)
		{
			this.name = name;
			isAsset = asAsset;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!asAsset) Player.Register(this);
		}

		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy => !destroyed && !isAsset && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (was == now) return;
			if (now) Player.Activate(this);
			else Player.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!isAsset && activeInHierarchy) Player.Wake(c);
			return c;
		}

		Transform ReplaceTransform(Type type)
		{
			if (type.IsInstanceOfType(transform)) return transform;
			var old = transform;
			var t = (Transform)Activator.CreateInstance(type, true);
			t.gameObject = this;
			t.CopyFrom(old);
			components[components.IndexOf(old)] = t;
			transform = t;
			return t;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return MakeMissing(type);
		}
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			Component found = FindInChildren(transform, type, includeInactive || placeholder);
			return found ?? MakeMissing(type);
		}
		static Component FindInChildren(Transform t, Type type, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return null;
			foreach (Component c in t.gameObject.components)
				if (type.IsInstanceOfType(c)) return c;
			foreach (Transform child in t.children)
			{
				Component c = FindInChildren(child, type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(transform, list, includeInactive);
			return list.ToArray();
		}
		static void CollectInChildren<T>(Transform t, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children) CollectInChildren(child, list, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			// Inactive objects on the way up are searched too, where Unity's GetComponentInParent
			// skips them unless asked to include inactive ones.
			for (Transform t = transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components)
					if (c is T found) return found;
			return (T)(object)MakeMissing(typeof(T));
		}

		// On an object made from a prefab, a missing component is one the prefab held: it is added. Not one of the game's
		// own that its code adds at run time (a flag, an AI state, a checker): that one is absent until the game adds it.
		Component MakeMissing(Type type)
		{
			if (!placeholder || destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || AddedByGame(type)) return null;
			return AddComponent(type);
		}

		// The game's components that its code adds: the type arguments of its AddComponent<T> calls and of its own generic
		// methods (BaseAI.setAI<T>), read from the module's generic method instances.
		static readonly Dictionary<System.Reflection.Module, HashSet<Type>> addedByGame = new Dictionary<System.Reflection.Module, HashSet<Type>>();
		static bool AddedByGame(Type type)
		{
			System.Reflection.Module m = type.Module;
			if (m.Assembly == typeof(Object).Assembly) return false;
			if (!addedByGame.TryGetValue(m, out HashSet<Type> added))
			{
				addedByGame[m] = added = new HashSet<Type>();
				for (int row = 1; ; row++)
				{
					System.Reflection.MethodBase spec;
					try { spec = m.ResolveMethod(0x2B000000 | row); }
					catch (ArgumentOutOfRangeException) { break; }
					catch (ArgumentException) { continue; } // an instance on a generic parameter (setAI's own AddComponent<T>)
					if (spec.Name == "AddComponent" || spec.Module == m)
						foreach (Type t in spec.GetGenericArguments()) if (t.Module == m) added.Add(t);
				}
			}
			return added.Contains(type);
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = transform; t != null; t = t.parent) any |= Messages.Send(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver on " + name);
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = Broadcast(transform, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver on " + name);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		static bool Broadcast(Transform t, string methodName, object value)
		{
			bool any = t.gameObject.activeInHierarchy && Messages.Send(t.gameObject, methodName, value);
			foreach (Transform child in t.children.ToArray()) any |= Broadcast(child, methodName, value);
			return any;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				GameObject root = Player.LiveObjects().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
				Transform t = root?.transform.Find(parts[1]);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Player.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		/// <summary>
		/// A tag no object carries gives null or an empty array here; Unity throws when the tag is
		/// not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Player.LiveObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Player.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}
}
