using System;
using System.Collections.Generic;
using System.Text;

namespace LansaNix.Binding {

/// <summary>
/// Connects one view's page with managed code. Names bound with BindCall are calls the page makes
/// (a handler's return value goes back as the call's result); names registered with
/// RegisterForEvent are events the page triggers. TriggerEvent sends an event with arguments to the
/// page as a JSON array.
/// Native code holds one function pointer for every registration and calls it with the
/// registration's id, so the registrations are kept in one table for all views until they are
/// removed; that also keeps their handlers and views reachable.
/// </summary>
internal class Binder {
  private static readonly Dictionary<int, Registration> registrations = new Dictionary<int, Registration>();
  private static readonly ManagedCallback callback = OnNativeCallback;
  private static int nextId = 1;

  private readonly View view;
  private DotNetBinder nativeBinder;

  internal Binder(View view) {
    this.view = view;
  }

  internal BoundEventHandle BindCall(string name, Delegate handler) {
    Registration registration = Add(handler, true);
    registration.Handle = view.BindCallImpl(name, callback, registration.Id);
    return new BoundEventHandle(registration.Handle);
  }

  internal BoundEventHandle RegisterForEvent(string name, Delegate handler) {
    Registration registration = Add(handler, false);
    registration.Handle = view.RegisterForEventImpl(name, callback, registration.Id);
    return new BoundEventHandle(registration.Handle);
  }

  internal void UnbindCall(IntPtr handle) {
    view.UnbindCall(handle);
    Remove(handle);
  }

  internal void UnregisterFromEvent(IntPtr handle) {
    view.UnregisterFromEvent(handle);
    Remove(handle);
  }

  /// <summary>
  /// Removes every call and event of this view whose handler is a method of the target.
  /// </summary>
  internal void UnbindObject(object target) {
    List<Registration> found = new List<Registration>();
    lock(registrations) {
      foreach (Registration registration in registrations.Values) {
        if (registration.Binder == this && registration.Handler.Target == target)
          found.Add(registration);
      }
    }
    foreach (Registration registration in found) {
      if (registration.IsCall)
        UnbindCall(registration.Handle);
      else
        UnregisterFromEvent(registration.Handle);
    }
  }

  /// <summary>
  /// Sends the event with its arguments, serialized as one JSON array, through the view's native
  /// binder.
  /// </summary>
  internal void TriggerEvent(string name, object[] arguments) {
    byte[] data = Encoding.UTF8.GetBytes(SolrovioSerializer.Serialize(arguments));
    NativeBinder.RawEvent(name, (uint)arguments.Length, (uint)data.Length, data);
  }

  private DotNetBinder NativeBinder {
    get {
      if (nativeBinder == null)
        nativeBinder = view.GetBinder();
      return nativeBinder;
    }
  }

  private Registration Add(Delegate handler, bool isCall) {
    Registration registration = new Registration();
    registration.Binder = this;
    registration.Handler = handler;
    registration.IsCall = isCall;
    lock(registrations) {
      registration.Id = nextId++;
      registrations[registration.Id] = registration;
    }
    return registration;
  }

  private void Remove(IntPtr handle) {
    lock(registrations) {
      foreach (Registration registration in registrations.Values) {
        if (registration.Binder == this && registration.Handle == handle) {
          registrations.Remove(registration.Id);
          break;
        }
      }
    }
  }

  /// <summary>
  /// Runs the handler of the registration with the page's arguments. A call's result goes back to
  /// the page through RawResult. A handler that throws is reported to the page as a script error,
  /// because an exception must not cross back into native code.
  /// </summary>
  private static void OnNativeCallback(int id, IntPtr arguments) {
    Registration registration;
    lock(registrations) {
      if (!registrations.TryGetValue(id, out registration))
        return;
    }
    try {
      object[] values = new CallbackArguments(arguments).ToArguments(registration.Handler.Method.GetParameters());
      object result = registration.Handler.DynamicInvoke(values);
      if (registration.IsCall && registration.Handler.Method.ReturnType != typeof(void)) {
        byte[] data = Encoding.UTF8.GetBytes(SolrovioSerializer.Serialize(result));
        registration.Binder.NativeBinder.RawResult((uint)data.Length, data);
      }
    } catch (Exception e) {
      Exception cause = (e is System.Reflection.TargetInvocationException && e.InnerException != null) ? e.InnerException : e;
      registration.Binder.view.SetScriptError(ScriptCallErrorType.Failed, cause.Message);
    }
  }

  private class Registration {
    internal int Id;
    internal IntPtr Handle;
    internal Binder Binder;
    internal Delegate Handler;
    internal bool IsCall;
  }
}

}
