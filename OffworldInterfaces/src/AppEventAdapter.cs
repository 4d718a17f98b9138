/*
 * Gives AppEventListener empty virtual begin and end handlers that subclasses override
 * selectively.
 */
using UnityEngine;
using OffworldInterfaces;
using LansaNix;
using System.Xml.Serialization;

public class AppEventAdapter : AppEventListener
{
    public AppEventAdapter()
    {
    }

    public virtual void OnGameBegin() { }
    public virtual void OnGameEnd() { }
}
