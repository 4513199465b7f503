// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Android VM here; calls do nothing and
// return defaults, but for the Yodo1 payment class, whose purchase the Yodo1 stand-in answers (unpaid).

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string m_className;

        public AndroidJavaObject(string className, params object[] args) { m_className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            if (m_className != null && m_className.EndsWith(Yodo1PaymentNativeSide.ClassName) && methodName == "purchase")
            {
                Yodo1PaymentNativeSide.Purchase(args);
            }
        }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
