using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the hoverable uGUI controls: while the pointer is over it, the control sits in
/// UIManager's hover stack, which sends its event handler OnHover with the control's action info.
/// </summary>
public class IxretecMouseover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GuiActionInfo actionInfo;
    protected IIxretecEventHandler eventHandler;

    public void SetData(IIxretecEventHandler eventHandler, GuiActionInfo actionInfo)
    {
        this.actionInfo = actionInfo;
        SetEventHandler(eventHandler);
    }

    public virtual void SetEventHandler(IIxretecEventHandler eventHandler)
    {
        this.eventHandler = eventHandler;
    }

    public IIxretecEventHandler GetEventHandler()
    {
        return eventHandler;
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        AppMain.gApp.UIManager.ManageMouseEnter(this);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        AppMain.gApp.UIManager.ManageMouseExit(this);
    }
}
