// Stand-in for Unity's engine (UnityEngine): AndroidJavaClass/AndroidJavaObject calls, answered by the host's Java handlers.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		/// <summary>
		/// Unity builds a Java object from these arguments; this stub ignores them and routes calls
		/// to the class name's handler.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		object Invoke(string method, object[] args)
		{
			if (World.java.TryGetValue(className, out var handler)) return handler(method, args ?? new object[0]);
			Debug.LogError("AndroidJavaObject: no Java class " + className + " (" + method + ")");
			return null;
		}
		static T As<T>(object r) => r == null ? default : r is T t ? t : (T)Convert.ChangeType(r, typeof(T));

		public void Call(string methodName, params object[] args) => Invoke(methodName, args);
		public T Call<T>(string methodName, params object[] args) => As<T>(Invoke(methodName, args));
		public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => As<T>(Invoke(methodName, args));
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() => 0;
	}
}
