// Stands in for UnityEngine.AndroidJavaClass/AndroidJavaObject: the device records each call and answers typed calls from StandIn.deviceAnswers.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string target;

        internal AndroidJavaObject(string target)
        {
            this.target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            // Answers from StandIn.deviceAnswers, else default(T); Unity calls the Java method and
            // returns its result.
            return StandIn.deviceAnswers.TryGetValue(methodName, out object v) ? (T)v : default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Call<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T);
        }

        void Record(string methodName, object[] args)
        {
            StandIn.deviceCalls.Add(target + "." + methodName + "(" + string.Join(",", args ?? new object[0]) + ")");
        }

        /// <summary>
        /// Empty here; Unity frees the underlying Java reference.
        /// </summary>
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
