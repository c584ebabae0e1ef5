// Stand-in for the Unity engine's Java bridge (AndroidJavaObject, AndroidJavaClass): not the real
// engine. There is no JVM here: each call is logged; an object result is a new stand-in object named
// after the method, any other result its default.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_sClassName;

        public AndroidJavaObject(string className, params object[] args) : this(false, className)
        {
            Log("<init>", args);
        }

        private protected AndroidJavaObject(bool i_bLogged, string i_sClassName)
        {
            m_sClassName = i_sClassName;
        }

        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return Result<T>(methodName);
        }

        /// <summary>
        /// Releases nothing, whereas Unity's Dispose frees the JNI reference to the Java object.
        /// </summary>
        public void Dispose()
        {
        }

        public override string ToString()
        {
            return m_sClassName;
        }

        private protected void Log(string i_sMember, object[] i_tArgs)
        {
            string sCall = i_sMember;
            if (i_tArgs != null)
            {
                string[] tArgs = new string[i_tArgs.Length];
                for (int i = 0; i < i_tArgs.Length; ++i)
                {
                    tArgs[i] = i_tArgs[i] == null ? "null" : Convert.ToString(i_tArgs[i], CultureInfo.InvariantCulture);
                }
                sCall += "(" + string.Join(", ", tArgs) + ")";
            }
            Debug.Log(GetType().Name + " " + m_sClassName + "." + sCall);
        }

        private protected static T Result<T>(string i_sMember)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(false, i_sMember) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Any class name is accepted, where Unity throws an AndroidJavaException for a Java class
        /// it cannot find.
        /// </summary>
        public AndroidJavaClass(string className) : base(false, className)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return Result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Log(fieldName, null);
            return Result<T>(fieldName);
        }
    }
}
