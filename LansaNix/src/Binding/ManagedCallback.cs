namespace LansaNix.Binding {

/// <summary>
/// The function native code calls when the page calls a bound name or triggers a registered event:
/// the id given at registration and the native arguments, valid only during the call.
/// </summary>
internal delegate void ManagedCallback(int id, System.IntPtr arguments);

}
