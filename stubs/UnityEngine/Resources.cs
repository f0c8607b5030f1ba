// Stand-in for UnityEngine (the engine is absent): Resources (text assets from the Resources folder beside the build,
// prefabs by name, blank art) and the asset types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		static Dictionary<string, Type> behaviourTypes;

		public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out Object found) && Object.Alive(found)) return found;
			Object asset;
			if (type == typeof(TextAsset)) asset = LoadText(path);
			else if (type == typeof(GameObject) || type == typeof(Object)) asset = LoadText(path) ?? (Object)Prefab(path);
			else asset = Blank(type, path);
			cache[(path, type)] = asset;
			return asset;
		}

		static TextAsset LoadText(string path)
		{
			foreach (string ext in new[] { ".xml", ".txt", ".bytes", ".json" })
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		// A prefab stands for its hierarchy: named as the file, carrying the game's MonoBehaviour of that name.
		static GameObject Prefab(string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			var go = new GameObject(name, true);
			if (BehaviourType(name) is Type t) go.AddComponent(t);
			if (prefabContent.TryGetValue(path, out Action<GameObject> content)) content(go);
			return go;
		}

		static readonly Dictionary<string, Action<GameObject>> prefabContent = new Dictionary<string, Action<GameObject>>();

		// The host's prefab table: what a prefab holds that its code cannot make on demand (such as the row of a list).
		public static void SetPrefabContent(string path, Action<GameObject> content) =>
			prefabContent[path] = prefabContent.TryGetValue(path, out Action<GameObject> before) ? before + content : content;

		// A part of a prefab asset at a path under it (made if missing), or a prefab asset of its own.
		public static GameObject PrefabPart(GameObject prefab, string path)
		{
			Transform t = prefab.transform;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) next = c;
				if (next == null) { next = new GameObject(part, true).transform; next.SetParentSilently(t); }
				t = next;
			}
			return t.gameObject;
		}
		public static GameObject NewPrefab(string name, params Type[] components)
		{
			var go = new GameObject(name, true);
			foreach (Type c in components) go.AddComponent(c);
			return go;
		}

		internal static Type BehaviourType(string name)
		{
			if (behaviourTypes == null)
			{
				behaviourTypes = new Dictionary<string, Type>();
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (asm == typeof(Object).Assembly || asm.IsDynamic) continue;
					Type[] types;
					try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
					foreach (Type x in types)
						if (typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericType) behaviourTypes[x.Name] = x;
				}
			}
			return behaviourTypes.TryGetValue(name, out Type t) ? t : null;
		}

		// Art and other assets that are not here: blank placeholders named by their path.
		internal static Object Blank(Type type, string path)
		{
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			return o;
		}

		internal static void ClearCache() { cache.Clear(); behaviourTypes = null; prefabContent.Clear(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public byte[] bytes => data;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
	}
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
	}
	public class AudioClip : Object
	{
		public float length => 1f;
	}
	public class Shader : Object { }
}
