// Stand-in for the Unity engine: the Android bridge. There is no Java side: each call is logged.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// Logs Class.member(args) and gives a new object named after the member, or the member's
        /// name for a string.
        /// </summary>
        private T Answer<T>(string member, object[] args)
        {
            Debug.Log(className + "." + member + "(" + string.Join(", ", args.Select(a => a.ToString())) + ")");
            return typeof(T) == typeof(string) ? (T)(object)member : (T)(object)new AndroidJavaObject(member);
        }

        public void Call(string methodName, params object[] args)
        {
            Answer<AndroidJavaObject>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(fieldName, new object[0]);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
