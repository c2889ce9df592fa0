/*
 * Slides a UI element between its layout position and an offscreen position with iTween. Start
 * must run first: it captures inPos from the current local position and derives outPos from
 * screenOrientation. MoveOut can deactivate the object when the tween completes, and MoveIn can
 * activate it before sliding in.
 */
using UnityEngine;
using System.Collections;

public class UITweener : MonoBehaviour
{
		public ScreenOrientation screenOrientation;
		public bool startOutside;
		public bool startDeactive;
		public Vector3 outPos = Vector3.zero;
		public Vector3 inPos = Vector3.zero;
		private Vector3 moveRightVec = new Vector3 (1500, 0f, 0f);
		private Vector3 moveUpVec = new Vector3 (0f, 3500f, 0f);
		public float animationDuration = 0.3f;
		private bool _deactivateLater;
		private Transform trans;

		// Use this for initialization
		void Start ()
		{
				trans = transform;
				inPos = trans.localPosition;
				// Horizontal offsets are 1500 and vertical offsets are 3500. From inPos (0,100,0),
				// Left gives (-1500,100,0) and Top gives (0,3600,0). Any orientation not listed
				// keeps the inspector value of outPos.
				switch (screenOrientation) {
				case ScreenOrientation.Left:
						outPos = inPos - moveRightVec;
						break;
				case ScreenOrientation.Right:
						outPos = inPos + moveRightVec;
						break;
				case ScreenOrientation.Top:
						outPos = inPos + moveUpVec;
						break;
				case ScreenOrientation.Bottom:
						outPos = inPos - moveUpVec;
						break;
				}
				if (startOutside) {
						trans.localPosition = outPos;
				}
				if (startDeactive) {
						this.gameObject.SetActive (false);
				}
				
		}

		// Update is called once per frame
		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.O)) {
						MoveOut (0f, true);
				}
				if (Input.GetKeyDown (KeyCode.I)) {
						MoveIn (0f, true, true);
				}
		}

		public void MoveOut (float delay = 0, bool deactivateLater = true)
		{
				// Saved in a field because the completion callback takes no arguments. Only
				// MoveOut registers that callback, so only it can deactivate the object.
				_deactivateLater = deactivateLater;
				Hashtable ht = new Hashtable ();
				ht.Add ("islocal", true);
				ht.Add ("position", outPos);
				ht.Add ("delay", delay);
				ht.Add ("time", animationDuration);
				ht.Add ("easetype", "easeInOutSine");
				ht.Add ("oncompletetarget", gameObject);
				ht.Add ("oncomplete", "OnMovingCompleted");
				iTween.MoveTo (gameObject, ht);
		}

		public void MoveIn (float delay, bool activateFirst = true, bool blockButtons = true)
		{
				if (activateFirst) {
						gameObject.SetActive (true);
				}
				if (blockButtons) {
			
				}
				Hashtable ht = new Hashtable ();
				ht.Add ("islocal", true);
				ht.Add ("position", inPos);
				ht.Add ("delay", delay);
				ht.Add ("time", animationDuration);
				ht.Add ("easetype", "easeInOutSine");
				iTween.MoveTo (gameObject, ht);
		}

		private void OnMovingCompleted ()
		{
				if (_deactivateLater) {
						gameObject.SetActive (false);
				}
		}
}
