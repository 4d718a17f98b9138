/*
 * Turns managed strings into NUL-terminated UTF-8 buffers from the COM task allocator and back,
 * with null and a null pointer standing for each other both ways. The runtime takes the one shared
 * instance from GetInstance, converts each argument with MarshalManagedToNative before the native
 * call and frees the buffer through CleanUpNativeData after it.
 */
using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Custom marshaler for the native char* parameters: UTF-8, NUL-terminated, NULL for null.
    ///NativeInterop names it by string (MarshalType), so the runtime finds it through GetInstance.
    ///</summary>
    public class UTF8StringMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// The marshaler keeps no state, so one instance serves every parameter and the cookie is
        /// ignored.
        /// </summary>
        static readonly UTF8StringMarshaler sInstance = new UTF8StringMarshaler();

        public static ICustomMarshaler GetInstance(string cookie)
        {
            return sInstance;
        }

        public UTF8StringMarshaler()
        {
        }

        public IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
            {
                return IntPtr.Zero;
            }
            // This buffer must be freed by FreeCoTaskMem in CleanUpNativeData, because the
            // allocator and the free must match.
            return Marshal.StringToCoTaskMemUTF8((string)managedObj);
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            return Marshal.PtrToStringUTF8(pNativeData);
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            // A null string was passed as IntPtr.Zero, so there is nothing to free.
            if (pNativeData != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(pNativeData);
            }
        }

        public void CleanUpManagedData(object managedObj)
        {
        }

        public int GetNativeDataSize()
        {
            // Returning -1 tells the runtime that the native data has no fixed size.
            return -1;
        }
    }
}
