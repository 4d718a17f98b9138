/*
 * Keeps a list of AppEventListener objects and relays game begin and end calls to each one, in the
 * order they were added.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppEventManager
{

    List<AppEventListener> listeners = new List<AppEventListener> ();

    public AppEventManager(){
    }

    public void AddListener(AppEventListener newListener)
    {
        listeners.Add (newListener);
    }

    public void RemoveListener(AppEventListener oldListener)
    {
        // Only the first matching entry is removed, since AddListener allows duplicates.
        listeners.Remove (oldListener);
    }


    public void GameBegin(){
        // Listeners must not add or remove listeners in their callback, because changing a List
        // during foreach throws InvalidOperationException.
        foreach (AppEventListener listener in listeners){
            listener.OnGameBegin ();
        }
    }


    public void GameEnd(){
        foreach (AppEventListener listener in listeners){
            listener.OnGameEnd ();
        }
    }
}
