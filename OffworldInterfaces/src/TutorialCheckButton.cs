/*
 * A text button whose image switches between the onCheck and offCheck sprites. state starts false,
 * which matches the offCheck sprite set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialCheckButton : TextButton
{
    public Sprite onCheck;
    public Sprite offCheck;
    public Image image;

    private bool state;

    private void Awake()
    {
        image.sprite = offCheck;
    }

    public void setCheck(bool on)
    {
        // Repeated calls with the same value do nothing. A checked image draws as Simple and an
        // unchecked one as Sliced.
        if (state != on) {
            state = on;
            this.image.sprite = state ? this.onCheck : this.offCheck;
            this.image.type = state ? Image.Type.Simple : Image.Type.Sliced;
            this.image.preserveAspect = true;
        }
    }
}
