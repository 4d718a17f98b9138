// Stand-in for the Unity engine's UnityEngine.UI.InputField. No keys reach it here: the text is set from code
// (a change calls the onValueChanged listeners). A left click or selection starts editing; deselecting it or
// DeactivateInputField ends editing and calls the onEndEdit listeners with the text.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IPointerClickHandler, ISelectHandler, IDeselectHandler
	{
		public enum ContentType
		{
			Standard,
			Autocorrected,
			IntegerNumber,
			DecimalNumber,
			Alphanumeric,
			Name,
			EmailAddress,
			Password,
			Pin,
			Custom
		}

		public class SubmitEvent : UnityEvent<string>
		{
		}

		public class OnChangeEvent : UnityEvent<string>
		{
		}

		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();

		private string m_Text = string.Empty;

		public ContentType contentType { get; set; }
		public bool isFocused { get; private set; }

		public string text
		{
			get { return m_Text; }
			set
			{
				string newText = value ?? string.Empty;
				if (newText == m_Text)
					return;
				m_Text = newText;
				onValueChanged.Invoke(m_Text);
			}
		}

		public void ActivateInputField()
		{
			if (IsActive() && IsInteractable())
				isFocused = true;
		}

		public void DeactivateInputField()
		{
			if (!isFocused)
				return;
			isFocused = false;
			onEndEdit.Invoke(m_Text);
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
				ActivateInputField();
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			ActivateInputField();
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
		}
	}
}
