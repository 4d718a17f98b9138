using UnityEngine;

public class LobbyPlayerStateInfo : ScriptableObject
{
    // Need to ensure that this file and its objects are serializable. Try to avoid defaulting
    // member variables or converting them to properties.
    public Sprite spriteIcon;
    public Color textColor;
    public Color avatarColor;
}
