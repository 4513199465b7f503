// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Android VM here; calls do nothing and
// return defaults, but for the Yodo1 payment class, whose purchase the Yodo1 stand-in answers (unpaid).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_className;

        public AndroidJavaObject(string className, params object[] args) { m_className = className; }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args)
        {
            if (m_className != null && m_className.EndsWith(Yodo1PaymentNativeSide.ClassName) && methodName == "purchase")
            {
                Yodo1PaymentNativeSide.Purchase(args);
            }
        }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void SetStatic<T>(string fieldName, T val) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
