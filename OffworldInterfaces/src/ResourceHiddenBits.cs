/// <summary>
/// Hidden-bit slots for a resource, numbered from 0; NUM_BITS is 2.
/// </summary>
public enum ResourceHiddenBits { 
    BUILDING = 0,
    CONSTRUCTION,
    NUM_BITS,  
}
