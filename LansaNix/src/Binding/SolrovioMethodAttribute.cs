namespace LansaNix.Binding {

/// <summary>
/// Marks a method the page can call, under the given name. The method may be non-public; whoever
/// binds it passes a delegate for it to View.BindCall with this name.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method)]
public class SolrovioMethodAttribute : System.Attribute {
  public SolrovioMethodAttribute(string name) {
    Name = name;
  }

  public string Name { get; private set; }
}

}
