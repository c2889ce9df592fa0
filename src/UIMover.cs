/*
 * Slides a UI element between its resting position and a point off one screen edge. The first
 * Update records the resting position and, with startOutside, jumps the element outside. After
 * that, each frame moves it at moveSpeed toward whichever end isInside selects, then snaps it to
 * that end and sets state once it reaches or passes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMover : MonoBehaviour {
	public bool hasCustomMovement = false;
	public float customMoveHorizontal = 500f;
	public float customMoveVertical = 200f;
	public float moveSpeed = 1000f;
	public ScreenOrientation screenOrientation = ScreenOrientation.Left;
	public bool startOutside = false;
	[HideInInspector]
	public MenuItemMoveState state;
	[HideInInspector]
	public bool isInside = true;

	private Transform trans;
	private Vector3 startPosition = Vector3.zero;
	private Vector3 upVec = new Vector3(0, 1f, 0);
	private Vector3 rightVec = new Vector3(1f, 0, 0);
	private Vector3 moveUpVec = new Vector3(0, 200f, 0);
	private Vector3 moveRightVec = new Vector3(500f, 0, 0);

	private bool isInitialied = false;

	void Start() {
		trans = this.transform;

		// Overrides the default offsets of 500 horizontal and 200 vertical.
		if (hasCustomMovement) {
			moveUpVec.y = customMoveVertical;
			moveRightVec.x = customMoveHorizontal;
		}
	}

	void Update() {
		// Done in Update rather than Start, so the resting position is the localPosition at the
		// first frame after this object's Start.
		if (!isInitialied) {
			startPosition = trans.localPosition;
			if (startOutside) {
				switch (screenOrientation) {
					case ScreenOrientation.Left:
						trans.localPosition = startPosition - moveRightVec;
						break;

					case ScreenOrientation.Right:
						trans.localPosition = startPosition + moveRightVec;
						break;

					case ScreenOrientation.Top:
						trans.localPosition = startPosition + moveUpVec;
						break;

					case ScreenOrientation.Bottom:
						trans.localPosition = startPosition - moveUpVec;
						break;
				}

				// Without startOutside, state keeps its default value, and the first frame's
				// movement settles it.
				state = MenuItemMoveState.Outside;
			}
			isInitialied = true;
		}

		// Moving in: Left with a 500 offset and moveSpeed 1000 takes about 0.5 s. An element
		// already at rest takes one step and is snapped back, so state becomes Inside on that
		// frame.
		if (isInside) {
			if (state != MenuItemMoveState.Inside) {
				state = MenuItemMoveState.Moving;

				switch (screenOrientation) {
					case ScreenOrientation.Left:
						// Translate moves along the transform's own axes, while the end checks
						// compare localPosition.
						trans.Translate(rightVec * moveSpeed * Time.deltaTime);
						if (trans.localPosition.x >= startPosition.x) {
							trans.localPosition = startPosition;
							state = MenuItemMoveState.Inside;
						}
						break;

					case ScreenOrientation.Right:
						trans.Translate(-rightVec * moveSpeed * Time.deltaTime);
						if (trans.localPosition.x <= startPosition.x) {
							trans.localPosition = startPosition;
							state = MenuItemMoveState.Inside;
						}
						break;

					case ScreenOrientation.Top:
						trans.Translate(-upVec * moveSpeed * Time.deltaTime);
						if (trans.localPosition.y <= startPosition.y) {
							trans.localPosition = startPosition;
							state = MenuItemMoveState.Inside;
						}
						break;

					case ScreenOrientation.Bottom:
						trans.Translate(upVec * moveSpeed * Time.deltaTime);
						if (trans.localPosition.y >= startPosition.y) {
							trans.localPosition = startPosition;
							state = MenuItemMoveState.Inside;
						}
						break;
				}
			}
		} else {
			// Moving out mirrors the inward case; the end is startPosition offset by moveRightVec
			// or moveUpVec toward the chosen edge.
			if (state != MenuItemMoveState.Outside) {
				state = MenuItemMoveState.Moving;

				switch (screenOrientation) {
					case ScreenOrientation.Left:
						trans.Translate(-rightVec * moveSpeed * Time.deltaTime);
						if (trans.localPosition.x <= startPosition.x - moveRightVec.x) {
							trans.localPosition = startPosition - moveRightVec;
							state = MenuItemMoveState.Outside;
						}
						break;

					case ScreenOrientation.Right:
						trans.Translate(rightVec * moveSpeed * Time.deltaTime);
						if (trans.localPosition.x >= startPosition.x + moveRightVec.x) {
							trans.localPosition = startPosition + moveRightVec;
							state = MenuItemMoveState.Outside;
						}
						break;

					case ScreenOrientation.Top:
						trans.Translate(upVec * moveSpeed * Time.deltaTime);
						if (trans.localPosition.y >= startPosition.y + moveUpVec.y) {
							trans.localPosition = startPosition + moveUpVec;
							state = MenuItemMoveState.Outside;
						}
						break;

					case ScreenOrientation.Bottom:
						trans.Translate(-upVec * moveSpeed * Time.deltaTime);
						if (trans.localPosition.y <= startPosition.y - moveUpVec.y) {
							trans.localPosition = startPosition - moveUpVec;
							state = MenuItemMoveState.Outside;
						}
						break;
				}
			}
		}
	}
}
