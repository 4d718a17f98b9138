/*
 * Keeps the controls currently under the mouse in an ordered list, with descendants placed after
 * their ancestors. On each Update, removed or inactive entries are dropped. The last entry, the
 * innermost control, gets OnHover; when the list is empty, the tooltip is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager
{
    List<IxretecMouseover> mouseoverControls   = new List<IxretecMouseover>();

    public UIManager() {
        
    }

    /// <summary>
    /// The new control is inserted before the earliest entry that is its descendant, otherwise at
    /// the end. With list [A, B] where B is inside new control C, the index becomes 1, giving [A,
    /// C, B].
    /// </summary>
    public void ManageMouseEnter(IxretecMouseover newControl) {
        int index = mouseoverControls.Count;

        for (int i = mouseoverControls.Count - 1; i >= 0; i--) {

            if (IsChild(newControl.gameObject, mouseoverControls[i])) {
                index = i;
            }
           }

        mouseoverControls.Insert(index, newControl);
    }

    public void ManageMouseExit(IxretecMouseover newControl) {
        mouseoverControls.Remove(newControl);
    }

    public bool IsInMouseoverPile(IxretecMouseover control) {
        return mouseoverControls.Contains(control);
    }

    public void Update() {

        // Iterating backwards keeps the indices valid while RemoveAt shifts later entries.
        for (int i = mouseoverControls.Count - 1; i >= 0; i--) {
            if (mouseoverControls[i] == null || !mouseoverControls[i].gameObject.activeInHierarchy) {
                mouseoverControls.RemoveAt(i);
            }
        }

        if (mouseoverControls.Count > 0) {
            IxretecMouseover c = mouseoverControls[mouseoverControls.Count - 1];
            if (c.GetEventHandler() != null) {
                c.GetEventHandler().OnHover(c.actionInfo, (RectTransform) c.transform);
            }
        }
        else {
            TooltipControl.instance.ToggleTooltip(false);
        }
    }

    /// <summary>
    /// Walks up the transform parents from the child. It returns true when it reaches
    /// potentialParent, including when both are the same object.
    /// </summary>
    bool IsChild(GameObject potentialParent, IxretecMouseover potentialChild) {
        if (potentialChild == null)
            return false;

        GameObject child = potentialChild.gameObject;
        while  (child != null && (child != potentialParent && child.transform.parent != null)) {
            child = child.transform.parent.gameObject;
        }

        return child == potentialParent;
    }
}
