using System;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Receives every native notification of the callback id of T (a raw struct with
    ///[CallbackIdentity], or an ICallWraper class over one) during Tachyon.RunCallbacks.
    ///</summary>
    public class Callback<T> : IDisposable
    {
        public delegate void DispatchDelegate(T param);

        private DispatchDelegate m_Func;
        private readonly uint m_Identity;
        private readonly Action<IntPtr> m_Handler;
        private bool m_Registered;

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }

        public Callback(DispatchDelegate func)
        {
            m_Func = func;
            m_Identity = CallbackDispatcher.IdentityOf(typeof(T));
            m_Handler = OnRun;
            CallbackDispatcher.Subscribe(m_Identity, m_Handler);
            m_Registered = true;
        }

        private void OnRun(IntPtr data)
        {
            if (m_Func != null)
            {
                m_Func(CallbackDispatcher.Read<T>(data));
            }
        }

        public void Dispose()
        {
            if (m_Registered)
            {
                CallbackDispatcher.Unsubscribe(m_Identity, m_Handler);
                m_Registered = false;
            }
        }
    }
}
