using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Receives the result of one native call (set with Set) during Tachyon.RunCallbacks. T is a raw
    ///struct with [CallbackIdentity] or an ICallWraper class over one. Native drops the entry before
    ///the result is run, so each Set gives at most one result.
    ///</summary>
    public class CallResult<T> : IDisposable
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private APIDispatchDelegate m_Func;
        private TachyonAPICall_t m_hAPICall = TachyonAPICall_t.Invalid;
        private readonly CallbackDispatcher.RunDelegate m_Run;
        private IntPtr m_pBlock;

        public static CallResult<T> Create(APIDispatchDelegate func)
        {
            return new CallResult<T>(func);
        }

        public CallResult(APIDispatchDelegate func)
        {
            m_Func = func;
            m_Run = OnRunCallResult;
            m_pBlock = CallbackDispatcher.AllocBlock(m_Run, CallbackDispatcher.IdentityOf(typeof(T)), typeof(T));
        }

        public void Set(TachyonAPICall_t hAPICall)
        {
            if (m_hAPICall != TachyonAPICall_t.Invalid)
            {
                NativeInterop.UnregisterCallResult(m_pBlock, (ulong)m_hAPICall);
            }
            m_hAPICall = hAPICall;
            if (hAPICall != TachyonAPICall_t.Invalid)
            {
                NativeInterop.RegisterCallResult(m_pBlock, (ulong)hAPICall);
            }
        }

        private void OnRunCallResult(IntPtr self, IntPtr data, byte ioFailure, ulong call)
        {
            if ((ulong)m_hAPICall != call)
            {
                return;
            }
            m_hAPICall = TachyonAPICall_t.Invalid;
            if (m_Func != null)
            {
                CallbackDispatcher.Invoke(() => m_Func(CallbackDispatcher.Read<T>(data), ioFailure != 0));
            }
        }

        public void Dispose()
        {
            if (m_pBlock != IntPtr.Zero)
            {
                Set(TachyonAPICall_t.Invalid);
                Marshal.FreeHGlobal(m_pBlock);
                m_pBlock = IntPtr.Zero;
            }
        }
    }
}
