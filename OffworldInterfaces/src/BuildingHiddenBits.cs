/// <summary>
/// Numbers a building's hidden-bit slots from 0; NUM_BITS, 3, counts them.
/// </summary>
public enum BuildingHiddenBits {
    USER = 0,
    SABOTAGE,
    DEBUG_MENU,
    NUM_BITS
}
