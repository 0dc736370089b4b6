/*
 * Speech bubble that follows a target object. SetDialog stores the target and side, scales the
 * parent canvas, and schedules its destruction. FixedUpdate repositions the bubble on each physics
 * step: in screen-space overlay it converts the target's viewport position into canvas
 * coordinates, and in world space it floats the canvas above the target, flips it by side, and
 * turns it toward the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatPanel : MonoBehaviour {
    public string Text;
    public PositionSet current_set;
    public Transform _object;
    public float distance;
    private Vector3 ViewportPosition;
    private RectTransform CanvasRect;
    public Text _text;
    void Start()
    {
    }

    public void SetDialog(string story, GameObject target, PositionSet stringPosition, int DestoryTime)
    {
        // The parent must carry the RectTransform and Canvas; it is this parent object that gets
        // destroyed after DestoryTime seconds.
        CanvasRect = transform.parent.GetComponent<RectTransform>();
        CanvasRect.localScale = new Vector3(0.006f, 0.006f, 0.006f);
        _text.text = story;
        _object = target.transform;
        current_set = stringPosition;
        Destroy(CanvasRect.gameObject, DestoryTime);
    }

    void FixedUpdate()
    {
        // Nothing runs until SetDialog assigns a target, and Unity's null check stops updates once
        // the target is destroyed.
        if (_object != null)
        {
            if(CanvasRect.GetComponent<Canvas>().renderMode == RenderMode.ScreenSpaceOverlay)
            {
                ViewportPosition = Camera.main.WorldToViewportPoint(_object.position);
                Vector2 WorldObject_ScreenPosition = WorldPosition(current_set);
                GetComponent<RectTransform>().anchoredPosition = WorldObject_ScreenPosition;
            }
            else if (CanvasRect.GetComponent<Canvas>().renderMode == RenderMode.WorldSpace)
            {
                CanvasRect.position = Position(current_set);
                transform.localScale = Scale(current_set);
                // Right and down flip the first grandchild horizontally; other sides leave its
                // scale as authored.
                if (current_set == PositionSet.right)
                {
                    transform.GetChild(0).GetChild(0).localScale = new Vector3(-1, 1, 1);
                }
                if (current_set == PositionSet.down)
                {
                    transform.GetChild(0).GetChild(0).localScale = new Vector3(-1, 1, 1);
                }
                // Turns the world-space canvas toward the main camera on every step so the bubble
                // faces the viewer.
                CanvasRect.transform.LookAt(Camera.main.transform);
            }

        }
    }

    Vector3 Position(PositionSet set)
    {
        if (set.Equals(PositionSet.left))
        {
            return new Vector3(_object.position.x, _object.position.y + distance, _object.position.z);
        }
        else if (set.Equals(PositionSet.right))
        {
            return new Vector3(_object.position.x, _object.position.y + distance, _object.position.z);
        }
        else if (set.Equals(PositionSet.up))
        {
            return new Vector3(_object.position.x, _object.position.y + distance, _object.position.z);
        }
        else if (set.Equals(PositionSet.down))
        {
            // The down side ignores distance and uses a fixed 0.65 height offset.
            return new Vector3(_object.position.x, _object.position.y + 0.65f, _object.position.z);
        }
        // An unmatched side places the canvas at the world origin.
        return Vector2.zero;
    }

    Vector3 Scale(PositionSet set)
    {
      switch(set)
        {
            case PositionSet.left:
                // Only the left side mirrors the bubble horizontally.
                return new Vector3(-1, 1, 1);
            case PositionSet.right:
                return new Vector3(1, 1, 1);
            case PositionSet.up:
                return new Vector3(1, 1, 1);
            case PositionSet.down:
                return new Vector3(1, 1, 1);
        }
        return Vector2.zero;
    }

    /// <summary>
    /// Maps viewport space (0 to 1) to anchored positions measured from the canvas centre, offset
    /// by distance in viewport units. For a 800x600 canvas, viewport (0.5, 0.5) and distance 0.1,
    /// up gives x = 400 - 400 = 0 and y = 0.6 * 600 - 300 = 60.
    /// </summary>
    Vector2 WorldPosition(PositionSet set)
    {
        switch (set)
        {
            case PositionSet.left:
                return new Vector2((ViewportPosition.x - distance) * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f, ViewportPosition.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
            case PositionSet.right:
                return new Vector2((ViewportPosition.x + distance) * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f, ViewportPosition.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
            case PositionSet.up:
                return new Vector2(ViewportPosition.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f, (ViewportPosition.y + distance) * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
            case PositionSet.down:
                return new Vector2(ViewportPosition.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f, (ViewportPosition.y - distance) * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f);
        }
        return Vector2.zero;
    }
}
