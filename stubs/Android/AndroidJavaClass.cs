// Stand-in for UnityEngine.AndroidJavaClass (Unity 4): a static call on a Java class is handed to
// the C# stand-in of that class in this folder (the namespace and name are the Java ones). An
// unknown class throws, as on a device without it.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class AndroidJavaException : Exception {
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaClass : IDisposable {
		readonly Type standIn;

		public AndroidJavaClass(string className) {
			standIn = typeof(AndroidJavaClass).Assembly.GetType(className);
			if (standIn == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		/// <summary>Releases the handle (a device's JNI reference; nothing is held here).</summary>
		public void Dispose() { }

		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args) { return (T)Call(methodName, args); }

		object Call(string methodName, object[] args) {
			MethodInfo m = standIn.GetMethods(BindingFlags.Static | BindingFlags.Public)
				.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
			return m.Invoke(null, args);
		}

		internal static void Reset() { jp.co.talroto.Mogumon.LocalMogumonExtActivity.Reset(); }
	}
}
