/*
 * Base for game screens: subclasses give their screen type and whether to pause the game, while by
 * default a screen hides for any other screen and never claims the mouse.
 */
using UnityEngine;

public abstract class BaseGameScreen : HUDPanel {
    protected IIxretecEventHandler eventHandler;
    public abstract ScreenType GetScreenType();
    public abstract bool WantsToPauseGame();

    public virtual bool ShouldHideThisWhenActive(ScreenType otherScreenType) {
        return true;
    }

    public virtual bool IsMouseOnUI() {
        return false;
    }

    public IIxretecEventHandler GetEventHandler() {
        return eventHandler;
    }
}
