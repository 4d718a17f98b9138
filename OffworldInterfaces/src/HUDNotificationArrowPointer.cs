/*
 * Shows queued notifications one at a time in an animated pointer panel. AddNotification puts
 * entries in a priority queue. Each frame the head is peeked, and if no pointer is showing it
 * becomes the active notification, is dequeued and has its text and icon filled in. A coroutine
 * then plays the enter and exit animations, and ClearPointer empties the active slot so the next
 * queued entry can show.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

    public class HUDNotificationArrowPointer : MonoBehaviour {

		public GameObject parentContainer;
		public Text textPointerTitle;
		public Text textPointerDesc;
		public Image imagePointerIcon;

        private UINotificationInfo activeNotification { get; set; }

		private Animator pointerAnimator;
        private PriorityQueue<UINotificationInfo> notificationQueue = new PriorityQueue<UINotificationInfo>();

		void Start () {
			pointerAnimator = GetComponent<Animator>();
			// Starts hidden: the exit trigger plus clearing leaves no active notification, so the
			// first queued one can show.
			pointerAnimator.SetTrigger("Exit");
			ClearPointer();
		}

		void Update () {
			UpdateNotifications ();
		}

		public void AddNotification(UINotificationInfo notification)
		{
            notificationQueue.Enqueue(notification, notification.priority);
        }
		
		private void UpdateNotifications()
		{
			if(notificationQueue.IsEmpty()) {
				return;
			}
			
			UINotificationInfo notification = notificationQueue.Peek ();

			UpdatePointerInfo (notification);

			// Dequeue happens only on the frame the peeked entry became active; while another is
			// showing, the head stays queued.
			if (activeNotification == notification) {
				notificationQueue.Dequeue ();
			}	

		}

		void UpdatePointerInfo (UINotificationInfo notification)
		{
			if (activeNotification != null) {
				return;
			}
			
			activeNotification = notification;

			textPointerTitle.gameObject.SetActive ( notification.title != null);
			textPointerDesc.gameObject.SetActive (notification.desc != null);

			textPointerTitle.text = notification.title;
			textPointerDesc.text = notification.desc; 

			if(imagePointerIcon != null)
			{
				imagePointerIcon.gameObject.SetActive ( notification.icon != null);
				imagePointerIcon.sprite = notification.icon; 
				imagePointerIcon.color = notification.tintIconColor;
			}

			StartCoroutine ( AnimatePointer() );
		}
		
		IEnumerator AnimatePointer()
		{
			parentContainer.gameObject.SetActive(true);
			
			pointerAnimator.SetTrigger("Enter");
			
			yield return new WaitForSeconds (5);

			pointerAnimator.SetTrigger ("Exit");
			pointerAnimator.ResetTrigger( "Enter");
			
			// Waits first for the exit transition to begin, then for the state to run past its
			// end, so ClearPointer does not hide the panel mid-animation.
			while (!pointerAnimator.IsInTransition (0)) {
				yield return null;
			}
			
			while (pointerAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime <= 1.0f || pointerAnimator.IsInTransition (0)) {
				yield return null;
			}
			
			ClearPointer ();
		}
		
		void ClearPointer()
		{
			activeNotification = null;
			
			if(parentContainer.gameObject.activeSelf) {
				parentContainer.gameObject.SetActive(false);
			}
		}
	}
