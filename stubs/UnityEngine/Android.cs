// Stands in for the Unity engine's Android bridge: calls are logged and recorded, nothing is run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// Each call as "method(arg1, arg2)", in order.
		public static readonly List<string> calls = new List<string>();
		readonly string className;

		static AndroidJavaObject() { EngineHost.Resetting += () => calls.Clear(); }

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public T GetStatic<T>(string fieldName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
		}

		void Record(string kind, string methodName, object[] args)
		{
			var call = methodName + "(" + string.Join(", ", args ?? new object[0]) + ")";
			Debug.Log("AndroidJavaObject." + kind + " " + call);
			calls.Add(call);
		}

		public void Call(string methodName, params object[] args) { Record("Call", methodName, args); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
