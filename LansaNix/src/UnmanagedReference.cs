using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LansaNix
{

/// <summary>
/// Keeps the wrappers whose callbacks native code holds (listeners, file handlers) reachable until
/// they are disposed. Native code keeps function pointers made from their delegates, and the
/// garbage collector does not see those, so without this a live listener could be collected.
/// </summary>
internal static class UnmanagedReference {
  private static readonly Dictionary<IntPtr, object> references = new Dictionary<IntPtr, object>();

  /// <summary>
  /// Stores a strong reference to the wrapper of the handle, keyed by its native pointer.
  /// </summary>
  internal static void Register(HandleRef handle) {
    lock(references) {
      references[handle.Handle] = handle.Wrapper;
    }
  }

  /// <summary>
  /// Drops the reference. A zero handle (an already disposed wrapper) finds nothing to drop.
  /// </summary>
  internal static void Unregister(HandleRef handle) {
    lock(references) {
      references.Remove(handle.Handle);
    }
  }
}

}
