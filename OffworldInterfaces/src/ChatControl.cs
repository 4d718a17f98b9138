using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A chat box: a scrolling list of messages (each a copy of messagePrefab, with an optional
/// avatar) and the input field for new ones. inputBlocker catches clicks while typing.
/// </summary>
public class ChatControl : MonoBehaviour
{
    public InputField inputMessageField;
    public Graphic inputBlocker;
    public Color messageColor = Color.white;
    public Color playerNameColor = Color.white;
    public GameObject messagePrefab;
    public GameObject messageContainer;

    public void AddMessage(Sprite avatar, string richText)
    {
        GameObject message = IxretecUI.CloneUI(messagePrefab, messageContainer);
        Text text = message.GetComponentInChildren<Text>();
        if (text != null)
        {
            text.text = richText;
        }
        Image image = message.GetComponentInChildren<Image>();
        if (image != null)
        {
            image.sprite = avatar;
            image.gameObject.SetActive(avatar != null);
        }
    }

    public void ClearMessages()
    {
        for (int i = messageContainer.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(messageContainer.transform.GetChild(i).gameObject);
        }
    }

    public bool IsFocused()
    {
        return inputMessageField.isFocused;
    }

    public void SetFocused(bool focused)
    {
        if (focused)
        {
            inputMessageField.ActivateInputField();
        }
        else
        {
            inputMessageField.DeactivateInputField();
        }
    }
}
