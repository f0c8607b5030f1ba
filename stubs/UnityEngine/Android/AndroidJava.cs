// Stand-in for UnityEngine's Android bridge (the engine and the device are absent): calls are logged, none reaches Java.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args) => Debug.Log("Android call " + className + "." + methodName);
		public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return default; }
		public void CallStatic(string methodName, params object[] args) => Debug.Log("Android static call " + className + "." + methodName);
		public T CallStatic<T>(string methodName, params object[] args) { CallStatic(methodName, args); return default; }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
