// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): there is no Java VM here, so making one throws, as in the editor.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // The constructor always throws, so the calls below are never reached.
        public AndroidJavaObject(string ClassName, params object[] Args)
        {
            throw new Exception("AndroidJavaObject " + ClassName + ": there is no Java VM here (Android only)");
        }

        public T Call<T>(string MethodName, params object[] Args) { throw new InvalidOperationException(); }

        public T CallStatic<T>(string MethodName, params object[] Args) { throw new InvalidOperationException(); }

        public T GetStatic<T>(string FieldName) { throw new InvalidOperationException(); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string ClassName) : base(ClassName)
        {
        }
    }
}
