using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

//a call into a class that does not compile yet (a view or a command of a later part), by its name: while the class is absent,
//nothing happens and a warning says so. Whoever brings the class into the build puts the direct call back.
public static class LateBound
{
	public static object call(string typeName, string methodName, params object[] args)
	{
		Type type = Type.GetType(typeName);
		MethodInfo m = type == null ? null : type.GetMethods().FirstOrDefault(p => p.Name == methodName
			&& p.GetParameters().Length >= args.Length && p.GetParameters().Skip(args.Length).All(q => q.IsOptional));
		if (m == null)
		{
			Debug.LogWarning(typeName + "." + methodName + " is not in the build yet");
			return null;
		}
		object[] values = args.Concat(m.GetParameters().Skip(args.Length).Select(q => q.DefaultValue)).ToArray();
		return m.Invoke(m.IsStatic ? null : Activator.CreateInstance(type), values);
	}
}
