/*
 * Asset holding the three waveforms used for unit pathing noise.
 */
using UnityEngine;


public class PathingNoise : ScriptableObject {
  public Waveform verticalShift;
  public Waveform horizontalShift;
  public Waveform noisePattern;
}
