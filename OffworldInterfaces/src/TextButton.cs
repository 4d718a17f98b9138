using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A uGUI button with a label and an optional icon. A left click plays the click sound and sends
/// OnClick (or runs onPointerClick instead when that is set); a click while not interactable sends
/// OnDisabledClick; a right click sends OnRightClick.
/// </summary>
public class TextButton : IxretecMouseover, IPointerClickHandler
{
    public IxretecText label;
    public Image icon;
    public System.Action onPointerClick;

    public string audioClick;
    public string audioHover;

    Button mButton;
    bool mbInteractable = true;

    public virtual void Start()
    {
        if (label == null)
        {
            label = GetComponentInChildren<IxretecText>();
        }
        mButton = GetComponent<Button>();
        SetInteractable(mbInteractable);
    }

    public void SetData(IIxretecEventHandler eventHandler, string labelText, GuiActionInfo actionInfo, bool isInteractable = true)
    {
        SetData(eventHandler, actionInfo);
        SetText(labelText);
        SetInteractable(isInteractable);
    }

    public void SetText(string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }

    public void SetIcon(Sprite sprite)
    {
        if (icon != null)
        {
            icon.sprite = sprite;
        }
    }

    public void SetInteractable(bool interactable)
    {
        mbInteractable = interactable;
        if (mButton == null)
        {
            mButton = GetComponent<Button>();
        }
        if (mButton != null)
        {
            mButton.interactable = interactable;
        }
    }

    public void SetAudio(string click, string hover)
    {
        audioClick = click;
        audioHover = hover;
    }

    // The prefab's Animator holds the look variants (e.g. -1 = purchase, 0 = normal, 1 = selected);
    // the index goes to its integer parameter "AnimationSet".
    public void changeAnimationSets(int index)
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetInteger("AnimationSet", index);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        RectTransform rect = (RectTransform)transform;
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            if (eventHandler != null)
            {
                eventHandler.OnRightClick(actionInfo, rect);
            }
        }
        else if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (!mbInteractable)
            {
                if (eventHandler != null)
                {
                    eventHandler.OnDisabledClick(actionInfo, rect);
                }
                return;
            }
            IxretecUI.PlayUIAudio(gameObject, audioClick);
            if (onPointerClick != null)
            {
                onPointerClick();
            }
            else if (eventHandler != null)
            {
                eventHandler.OnClick(actionInfo, rect);
            }
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        IxretecUI.PlayUIAudio(gameObject, audioHover);
    }
}
