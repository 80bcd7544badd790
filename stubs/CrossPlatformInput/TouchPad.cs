// Replacement for the Unity sample asset TouchPad, written from its callers in src/ (TouchPadPositional,
// TouchPadRelativePositional, TouchPadSwipe): a screen zone whose claimed finger drives virtual axes.
using UnityEngine;

public class TouchPad : MonoBehaviour {

    public enum ReturnStyleOption { Linear, Curved }

    public Rect touchZoneRect;
    public float sensitivity = 1f;
    public float interpolateTime = 10f;
    public bool useX = true;
    public bool useY;
    public ReturnStyleOption autoReturnStyle = ReturnStyleOption.Linear;
    public Vector2 autoReturnSpeed = new Vector2(4f, 4f);
    public float swipeScale = 10f;

    protected Vector2 position;
    // The claimed finger, -1 while the pad is free.
    protected int lastFingerId = -1;
    protected Vector2 touchStart;
    protected Vector2 lastTouchPos;
    protected Vector2 touchDelta;

    // The zone's size: a finger half of it away from the origin gives a full axis.
    protected float sensitivityRelativeX { get { return touchZoneRect.width; } }
    protected float sensitivityRelativeY { get { return touchZoneRect.height; } }

    void Update() {
        ZeroWhenUnused();
        foreach (Touch touch in Input.touches) {
            ForEachTouch(touch, touch.position);
        }
        if (useX) {
            CrossPlatformInput.setAxis(this, "Horizontal", position.x);
        }
        if (useY) {
            CrossPlatformInput.setAxis(this, "Vertical", position.y);
        }
    }

    // Eases back to zero while no finger is claimed.
    protected virtual void ZeroWhenUnused() {
        if (lastFingerId == -1) {
            position.x = Mathf.Lerp(position.x, 0, Time.deltaTime * autoReturnSpeed.x);
            position.y = Mathf.Lerp(position.y, 0, Time.deltaTime * autoReturnSpeed.y);
        }
    }

    // Claims a free pad for a finger that begins inside the zone.
    protected virtual void ForEachTouch(Touch touch, Vector2 guiTouchPos) {
        if (lastFingerId == -1 && touch.phase == TouchPhase.Began && touchZoneRect.Contains(guiTouchPos)) {
            lastFingerId = touch.fingerId;
        }
    }

    protected void ResetJoystick() {
        lastFingerId = -1;
        position = Vector2.zero;
    }
}
