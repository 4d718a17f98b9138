using System;
using System.Collections.Generic;
using System.Reflection;

namespace LansaNix.Binding {

/// <summary>
/// The arguments the page passed to a bound call or a triggered event. Native code hands them over
/// as a JSON array that is valid only during the callback, so they are read at construction.
/// </summary>
public class CallbackArguments {
  private readonly List<object> values;

  internal CallbackArguments(IntPtr arguments) {
    string json = (arguments == IntPtr.Zero) ? null : LansaNix_NativePINVOKE.CallbackArguments_GetJSON(arguments);
    values = string.IsNullOrEmpty(json) ? new List<object>() : (List<object>)SolrovioSerializer.Parse(json);
  }

  public int Count {
    get { return values.Count; }
  }

  /// <summary>
  /// The argument as parsed: null, bool, double, string, a list or a name-to-value dictionary.
  /// </summary>
  public object this[int index] {
    get { return values[index]; }
  }

  /// <summary>
  /// The arguments converted to the parameters of a handler; missing ones get their defaults, extra
  /// ones are dropped.
  /// </summary>
  internal object[] ToArguments(ParameterInfo[] parameters) {
    object[] result = new object[parameters.Length];
    for (int i = 0; i < parameters.Length; i++)
      result[i] = SolrovioSerializer.ToType((i < values.Count) ? values[i] : null, parameters[i].ParameterType);
    return result;
  }
}

}
