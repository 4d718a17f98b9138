/*
 * Single callback telling a listener that script data changed.
 */
using UnityEngine;

using OffworldInterfaces;


public interface MScriptListener {
    void OnDataChange();
}
