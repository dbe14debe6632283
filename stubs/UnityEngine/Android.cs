// Stand-in for Unity's Android bridge: there is no Java side here. A static field of a class gives
// one object per name, which logs and keeps every Call it gets (the activity with its ad SDK).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, AndroidJavaObject> statics = new Dictionary<string, AndroidJavaObject>();
        internal readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        /// <summary>Each Call as it came: the method's name and its arguments.</summary>
        public readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            calls.Add(new KeyValuePair<string, object[]>(methodName, args));
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            string key = className + "." + fieldName;
            if (!statics.TryGetValue(key, out var value)) statics[key] = value = new AndroidJavaObject(key);
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
