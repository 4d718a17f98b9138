/*
 * Carries the text, icon, priority and tint of one UI notification. The parameterless constructor
 * sets the tint to white, which leaves an icon's colours unchanged; the other fields stay null or
 * 0.
 */
using UnityEngine;

public class UINotificationInfo
{
    public int type;
    public string title;
    public string desc;
    public Sprite icon;
    public int priority;
    public Color tintIconColor;
    
    public UINotificationInfo()
    {
        this.tintIconColor = Color.white;
    }
	
	public UINotificationInfo( int type, string title, string desc, Sprite icon , int priority, Color tintIconColor)
    {
        this.type = type;
        this.title = title;
        this.desc = desc;
        this.icon = icon;
        this.priority = priority;
		this.tintIconColor = tintIconColor;
    }
}
