/*
 * Abstract ScriptableObject base that keeps the camera from Init and the game client from SetGame
 * for subclasses to use in Update.
 */
using UnityEngine;
using OffworldInterfaces;

public abstract class FloatyResourceManagerBase : ScriptableObject
{
    protected MMainCamera camera;
    protected IGameClient game;

    public virtual void Init( MMainCamera camera )
    {
        this.camera = camera;
    }

    public virtual void SetGame( IGameClient game )
    {
        this.game = game;
    }

    public abstract void Update();
}
