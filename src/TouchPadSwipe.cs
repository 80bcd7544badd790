/*
 * Turns finger movement between successive touch events into a joystick position that
 * ZeroWhenUnused decays back toward zero.
 */
using UnityEngine;

public class TouchPadSwipe : TouchPad
{
	//When use "Auto Return" use this to reset your "joystick"
	protected override void ZeroWhenUnused ()
	{
		// Curved removes a fraction of the remaining distance each frame and slows near zero.
		// Otherwise MoveTowards removes a fixed amount per second.
		if ( autoReturnStyle == ReturnStyleOption.Curved )
		{
			position.x = Mathf.Lerp( position.x, 0, Time.deltaTime * autoReturnSpeed.x );
			position.y = Mathf.Lerp( position.y, 0, Time.deltaTime * autoReturnSpeed.y );
		}
		else
		{
			position.x = Mathf.MoveTowards( position.x, 0, Time.deltaTime * autoReturnSpeed.x );
			position.y = Mathf.MoveTowards( position.y, 0, Time.deltaTime * autoReturnSpeed.y );
		}
	}
	
	protected override void ForEachTouch ( Touch touch, Vector2 guiTouchPos )
	{
		base.ForEachTouch( touch, guiTouchPos );

		//If is not the same finger
		if ( lastFingerId != touch.fingerId )
			return;

		if ( touch.phase == TouchPhase.Began )
		{
			lastTouchPos = touch.position;
			touchDelta = Vector2.zero;
		}
		
		// The target is previous minus current position, so a move to the right gives a negative
		// x. For example, a 20-pixel move right with swipeScale 10 targets -2 before smoothing.
		touchDelta = Vector2.Lerp( touchDelta, ( lastTouchPos - touch.position ) / swipeScale , Time.deltaTime * interpolateTime );

		// Position changes only when the touch reports time elapsed since its last event.
		if ( touch.deltaTime > 0 )
		{
			if ( useX )
			{
				position.x = touchDelta.x * sensitivity;
			}

			if ( useY )
			{
				position.y = touchDelta.y * sensitivity;
			}
		}

		// Stored after the delta is computed, so the next event compares against this one.
		lastTouchPos = touch.position;

		//Check touch is canceled
		if ( touch.phase == TouchPhase.Canceled || 
		     touch.phase == TouchPhase.Ended )
			ResetJoystick();
	}
}
