using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///The managed side of native callback delivery. The native RunCallbacks calls the run pointer of
    ///a registered block { run, id, size } on the caller's thread. Native keeps one RegisterCallback
    ///entry per id, so the subscribers of an id are kept here and the id is registered natively once.
    ///</summary>
    internal static class CallbackDispatcher
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void RunDelegate(IntPtr self, IntPtr data, byte ioFailure, ulong call);

        /// <summary>
        /// Native layout of the block: void* run at 0, uint id at 8, uint size at 12.
        /// </summary>
        internal const int BlockSize = 16;

        static readonly Dictionary<uint, List<Action<IntPtr>>> sSubscribers = new Dictionary<uint, List<Action<IntPtr>>>();
        static readonly Dictionary<uint, IntPtr> sBlocks = new Dictionary<uint, IntPtr>();
        static readonly RunDelegate sRunNotification = RunNotification;

        internal static IntPtr AllocBlock(RunDelegate run, uint id, Type type)
        {
            IntPtr block = Marshal.AllocHGlobal(BlockSize);
            Marshal.WriteIntPtr(block, 0, Marshal.GetFunctionPointerForDelegate(run));
            Marshal.WriteInt32(block, 8, (int)id);
            Marshal.WriteInt32(block, 12, Marshal.SizeOf(NativeTypeOf(type)));
            return block;
        }

        internal static void Subscribe(uint id, Action<IntPtr> handler)
        {
            List<Action<IntPtr>> handlers;
            if (!sSubscribers.TryGetValue(id, out handlers))
            {
                handlers = new List<Action<IntPtr>>();
                sSubscribers[id] = handlers;
                IntPtr block = AllocBlock(sRunNotification, id, typeof(byte));
                sBlocks[id] = block;
                NativeInterop.RegisterCallback(block, id);
            }
            handlers.Add(handler);
        }

        internal static void Unsubscribe(uint id, Action<IntPtr> handler)
        {
            List<Action<IntPtr>> handlers;
            if (!sSubscribers.TryGetValue(id, out handlers))
            {
                return;
            }
            handlers.Remove(handler);
            if (handlers.Count == 0)
            {
                NativeInterop.UnregisterCallback(id);
                Marshal.FreeHGlobal(sBlocks[id]);
                sBlocks.Remove(id);
                sSubscribers.Remove(id);
            }
        }

        static void RunNotification(IntPtr self, IntPtr data, byte ioFailure, ulong call)
        {
            uint id = (uint)Marshal.ReadInt32(self, 8);
            List<Action<IntPtr>> handlers;
            if (sSubscribers.TryGetValue(id, out handlers))
            {
                foreach (var handler in handlers.ToArray())
                {
                    Invoke(() => handler(data));
                }
            }
        }

        /// <summary>
        /// An exception must not unwind through the native RunCallbacks frame, so it is logged
        /// here, as the engine logs an exception thrown by a script.
        /// </summary>
        internal static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
            }
        }

        /// <summary>
        /// For an ICallWraper class, the native struct it wraps; else the type itself.
        /// </summary>
        internal static Type NativeTypeOf(Type type)
        {
            foreach (var i in type.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICallWraper<>))
                {
                    return i.GetGenericArguments()[0];
                }
            }
            return type;
        }

        internal static uint IdentityOf(Type type)
        {
            var attribute = (CallbackIdentityAttribute)Attribute.GetCustomAttribute(NativeTypeOf(type), typeof(CallbackIdentityAttribute));
            if (attribute == null)
            {
                throw new ArgumentException("No CallbackIdentity on " + type.FullName);
            }
            return attribute.Identity;
        }

        internal static T Read<T>(IntPtr data)
        {
            Type native = NativeTypeOf(typeof(T));
            if (data == IntPtr.Zero)
            {
                return default(T);
            }
            object raw = Marshal.PtrToStructure(data, native);
            if (native == typeof(T))
            {
                return (T)raw;
            }
            T wrapper = Activator.CreateInstance<T>();
            typeof(ICallWraper<>).MakeGenericType(native).GetMethod("Wrap").Invoke(wrapper, new object[] { raw });
            return wrapper;
        }
    }
}
