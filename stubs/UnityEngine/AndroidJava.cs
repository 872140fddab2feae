// Stand-in for the Unity engine's Android bridge (AndroidJavaObject, AndroidJavaClass): no Java
// runs here. Each call is recorded in AndroidJavaObject.Calls and answers nothing; a static field
// reads the device state the host sets in AndroidJavaObject.Statics ("class.FIELD"), else null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        public static readonly Dictionary<string, object> Statics = new Dictionary<string, object>();

        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        static AndroidJavaObject()
        {
            Reset();
        }

        internal static void Reset()
        {
            Calls.Clear();
            Statics.Clear();
            Statics["android.os.Build.SERIAL"] = SystemInfo.deviceUniqueIdentifier;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            object value;
            return Statics.TryGetValue(className + "." + fieldName, out value) ? (T)value : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Calls.Add(className + "." + methodName + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
