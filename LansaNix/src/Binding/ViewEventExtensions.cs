namespace LansaNix.Binding {

/// <summary>
/// TriggerEvent with arguments for the page. The arguments are serialized in order into one JSON
/// array and sent through the view's binder; View.TriggerEvent(string) sends an event without any.
/// </summary>
public static class ViewEventExtensions {
  public static void TriggerEvent<T1>(this View view, string eventName, T1 argument1) {
    view.Binder.TriggerEvent(eventName, new object[] { argument1 });
  }

  public static void TriggerEvent<T1, T2>(this View view, string eventName, T1 argument1, T2 argument2) {
    view.Binder.TriggerEvent(eventName, new object[] { argument1, argument2 });
  }

  public static void TriggerEvent<T1, T2, T3>(this View view, string eventName, T1 argument1, T2 argument2, T3 argument3) {
    view.Binder.TriggerEvent(eventName, new object[] { argument1, argument2, argument3 });
  }

  public static void TriggerEvent(this View view, string eventName, params object[] arguments) {
    view.Binder.TriggerEvent(eventName, arguments);
  }
}

}
