/*
 * Keeps this UI element next to a world object. Each frame it converts the object's viewport
 * position into anchored coordinates on the parent canvas and shifts it by distance in one of four
 * directions. It only updates for ScreenSpaceOverlay canvases, and only when the result lies
 * inside the canvas.
 */
using UnityEngine;

public class TargetController : MonoBehaviour
{
	public PositionSet current_set;
	public Transform _object; 
	/// <summary>
	/// Offset in viewport units, so 0.1 means a tenth of the canvas width or height.
	/// </summary>
	public float distance;
	private Vector3 ViewportPosition;
	private RectTransform CanvasRect; 
	
	public void Start()
	{
		CanvasRect = transform.parent.GetComponent<RectTransform>();
	}
	 
	/// <summary>
	/// The parent must carry a RectTransform, and Update also needs a Canvas on that parent.
	/// </summary>
	public void SetDialog(GameObject target, PositionSet stringPosition)
	{
		CanvasRect = transform.parent.GetComponent<RectTransform>();
		_object = target.transform;
		current_set = stringPosition;
	}

	private void Update()
	{
		if (_object != null && CanvasRect.GetComponent<Canvas>().renderMode==RenderMode.ScreenSpaceOverlay)
		{
			ViewportPosition = Camera.main.WorldToViewportPoint(_object.position);
			Vector2 WorldObject_ScreenPosition =  WorldPosition(current_set);

			
			Debug.Log((WorldObject_ScreenPosition.x + CanvasRect.sizeDelta.x/2)+" : "+CanvasRect.sizeDelta.x);
			//the x,y of the element of the Canvas is at the middle of the Canvas, so we need to offset it by height/2 and width/2
			if (WorldObject_ScreenPosition.x + CanvasRect.sizeDelta.x/2 < CanvasRect.sizeDelta.x && WorldObject_ScreenPosition.x + CanvasRect.sizeDelta.x/2 > 0)
			{
				if (WorldObject_ScreenPosition.y + CanvasRect.sizeDelta.y / 2 < CanvasRect.sizeDelta.y && WorldObject_ScreenPosition.y + CanvasRect.sizeDelta.y / 2 > 0)
				{
					//now you can set the position of the ui element
					GetComponent<RectTransform>().anchoredPosition = WorldObject_ScreenPosition;
				}
			}
		} 
	}

	// https://forum.unity3d.com/threads/converting-from-3d-world-point-to-2d-canvas-point.337599/
	private Vector2 WorldPosition(PositionSet set)
	{
		switch (set)
		{
			case PositionSet.left:  //left
				// Scales the 0–1 viewport value to canvas size, then subtracts half the size to
				// get center-relative anchored coordinates.
				return new Vector2((ViewportPosition.x-distance) * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f,ViewportPosition.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f); 
			case PositionSet.right:  //right
				return new Vector2((ViewportPosition.x+distance) * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f, ViewportPosition.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f); 
			case PositionSet.up:  //up
				return new Vector2(ViewportPosition.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f, (ViewportPosition.y+distance) * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
			case PositionSet.down:  //down
				return new Vector2(ViewportPosition.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f, (ViewportPosition.y-distance) * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
			default:
				// An unknown direction places the element at the canvas center.
				return Vector2.zero;
		}
	}
}
