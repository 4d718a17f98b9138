namespace LansaNix.Binding {

/// <summary>
/// Marks a type whose values travel to and from the page. Its members, as the flags select them, are
/// written under their own names and in declaration order, which the page's scripts rely on.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Struct | System.AttributeTargets.Class)]
public class SolrovioTypeAttribute : System.Attribute {
  public SolrovioTypeAttribute() : this(PropertyBindingFlags.All) {
  }

  public SolrovioTypeAttribute(PropertyBindingFlags flags) {
    Flags = flags;
  }

  public PropertyBindingFlags Flags { get; private set; }
}

}
