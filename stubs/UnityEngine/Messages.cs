// Stand-in for UnityEngine (the engine is absent): Unity's messages, found by name through reflection (private ones too).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && (found == null || m.GetParameters().Length > found.GetParameters().Length))
						found = m;
				if (found != null) break;
			}
			cache[(type, name)] = found;
			return found;
		}

		// Calls the message on one component; true when it has the method. Exceptions are logged, as Unity does.
		internal static bool Call(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			object result;
			try
			{
				var ps = m.GetParameters();
				result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return true; }
			catch (ArgumentException e) { Debug.LogException(e); return true; }
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}

		// SendMessage: every enabled or disabled MonoBehaviour of the object that has the method (Unity calls disabled ones too).
		internal static bool Send(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && Object.Alive(c)) any |= Call(c, name, arg);
			return any;
		}
	}
}
