/*
 * Works like a floating stick: the offset is measured from where the tracked finger first touched,
 * not from a fixed centre. It is then smoothed, clamped per axis and reset when the touch ends.
 */
using UnityEngine;

public class TouchPadRelativePositional : TouchPad
{
	protected override void ForEachTouch ( Touch touch, Vector2 guiTouchPos )
	{
		base.ForEachTouch( touch, guiTouchPos );

		//If is not the same finger
		if ( lastFingerId != touch.fingerId )
			return;

		// touchStart is set only on Began, so every later phase measures from that point.
		if ( touch.phase == TouchPhase.Began )
			touchStart = touch.position;

		Vector2 joyPosition;
        			
		//from 0 to 1
		joyPosition = new Vector2( 
			( touch.position.x - touchStart.x ) / sensitivityRelativeX, 
			( touch.position.y - touchStart.y ) / sensitivityRelativeY );

		// Lerp eases the position toward the scaled target by a fraction that depends on the frame
		// time.
		joyPosition = Vector2.Lerp( position, joyPosition * sensitivity * 2, Time.deltaTime * interpolateTime );

		if ( useX )
			position.x = Mathf.Clamp( joyPosition.x, -1, 1 );

		if ( useY )
			position.y = Mathf.Clamp( joyPosition.y, -1, 1 );

		//Check touch is canceled
		if ( touch.phase == TouchPhase.Canceled || 
		     touch.phase == TouchPhase.Ended )
			ResetJoystick();
	}
}
