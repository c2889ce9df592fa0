/*
 * Turns one touch, or the left or right mouse button, into per-frame down, held and up states and
 * raises drag events through Gesture. Update builds a GestureEvent, then tracks the last position
 * and two flags. _dragged arms delta tracking and _dragging records that a drag event was sent, so
 * release raises DraggingEnd only after real movement.
 */
using UnityEngine;

public class GestureDetection : MonoBehaviour
{
	private Vector2 _lastPos;
	
	private bool _dragging;
	private bool _dragged;
	
	void Start ()
	{
	
	}

    void Update()
    {
		GestureEvent theEvent = new GestureEvent();
        
		// Two or more touches build no input event, so nothing is tracked that frame.
		if (Input.touchCount == 1)
		{
			Touch touch = Input.touches[0];
			
			InputState inputState;
			
			if (touch.phase == TouchPhase.Began)
				inputState = InputState.Down;
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				inputState = InputState.Up;
			else 
				inputState = InputState.On;
			
			// Moved and Stationary both map to On; a cancelled touch ends like a lifted one.
			theEvent = new GestureEvent(touch.position, InputType.Touch, inputState);				
		}
		
		else if (Input.touchCount == 0)
		{
			// The left button is checked first, so the right button counts only while the left is
			// idle.
			if( Input.GetMouseButtonDown(0) )
				theEvent = new GestureEvent(Input.mousePosition, InputType.Mouse1, InputState.Down);		
			else if( Input.GetMouseButton(0) )
				theEvent = new GestureEvent(Input.mousePosition, InputType.Mouse1, InputState.On);	
			else if( Input.GetMouseButtonUp(0) )
				theEvent = new GestureEvent(Input.mousePosition, InputType.Mouse1, InputState.Up);	
			
			else if( Input.GetMouseButtonDown(1) )
				theEvent = new GestureEvent(Input.mousePosition, InputType.Mouse2, InputState.Down);		
			else if( Input.GetMouseButton(1) )
				theEvent = new GestureEvent(Input.mousePosition, InputType.Mouse2, InputState.On);	
			else if( Input.GetMouseButtonUp(1) )
				theEvent = new GestureEvent(Input.mousePosition, InputType.Mouse2, InputState.Up);
		}
		
		if (theEvent.inputType != InputType.None)
		{
			if (theEvent.inputState == InputState.Down )
			{
				_lastPos = theEvent.pos;
				_dragged = true;
			}
						
			if (theEvent.inputState == InputState.On)
			{
				Vector2 curPos = theEvent.pos;
				if (!_dragged)
				{
					_dragged = true;
				}
				else
				{
					// Example: down at (10,10), then held at (10,10), gives a zero delta and
					// clears _dragged. Held at (15,10) only re-arms, and held at (20,10) sends
					// delta (5,0), so a still frame costs the next moving frame.
					Vector2 delta = curPos - _lastPos;

					if (Mathf.Abs(delta.magnitude) > 0)
					{
						_dragging = true;
						
						// Type codes: 0 touch, 1 left mouse, 2 right mouse.
						int type = 0;
						if (theEvent.inputType == InputType.Touch) type = 0;
						else if (theEvent.inputType == InputType.Mouse1) type = 1;
						else if (theEvent.inputType == InputType.Mouse2) type = 2;
						
						DragInfo dragInfo = new DragInfo(type, curPos, delta);
						Gesture.Dragging(dragInfo);
					}
					else
					{
						_dragged = false;
					}
				}
				
				_lastPos = theEvent.pos;
			}
			
			if (theEvent.inputState == InputState.Up)
			{
				// DraggingEnd gets the release position and fires only if a drag event was sent
				// since the last release.
				if (_dragging)
				{
					_dragging = false;
					Gesture.DraggingEnd(theEvent.pos);
				}
				if (_dragged)
				{
					_dragged = false;
				}
			}
		}
    }
}



public class DragInfo
{
    public Vector2 delta;
    public int type = -1;

    public Vector2 pos;

    public DragInfo(int type, Vector2 pos, Vector2 dir)
    {
        this.type = type;
        this.pos = pos;
		delta = dir;
    }
}

public class GestureEvent
{
    public Vector2 pos;
    public InputType inputType;
    public InputState inputState;

    public GestureEvent()
    {
        // Marks an empty event far off screen; the Vector3 converts to Vector2 by dropping z.
        pos = new Vector3(-999, -999);
    }

    public GestureEvent(Vector3 p, InputType type, InputState state)
    {
        pos = p;
        inputType = type;
        inputState = state;
    }
}
