/// <summary>
/// Lays out children with even gaps along the horizontal axis, the inherited default.
/// </summary>
public class EvenSpacingHLayout : EvenSpacingHOrVLayout {
}
