namespace LansaNix.Binding {

/// <summary>
/// Which members of a SolrovioType the page sees: the kinds (Field, Property) that are public.
/// </summary>
[System.Flags]
public enum PropertyBindingFlags {
  Public = 1,
  Field = 2,
  Property = 4,
  All = Public | Field | Property
}

}
