/*
 * Static relay for drag input: GestureDetection calls Dragging on each moving frame and
 * DraggingEnd on release, and these raise the static events, doing nothing when nobody subscribed.
 */
using UnityEngine;

[RequireComponent(typeof(GestureDetection))]
public class Gesture : MonoBehaviour
{
	public delegate void DraggingHandler(DragInfo dragInfo);
	public delegate void DraggingEndHandler(Vector2 pos);
	
	public static event DraggingHandler onDraggingEvent;
	public static event DraggingEndHandler onDraggingEndEvent;

    public static Gesture gesture;

	void Start () {
	
	}
	

    
    void Update()
    {
	
	}


	public static void Dragging(DragInfo dragInfo)
	{
			if (onDraggingEvent != null) onDraggingEvent(dragInfo);
	}

	public static void DraggingEnd(Vector2 pos)
	{
		if (onDraggingEndEvent != null) onDraggingEndEvent(pos);
	}
}
