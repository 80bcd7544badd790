/*
 * Maps the tracked finger's offset from the touch zone centre to a joystick position. The position
 * is smoothed over frames, clamped to -1..1 on each enabled axis, and reset when the touch ends.
 */
using UnityEngine;

public class TouchPadPositional : TouchPad
{
	protected override void ForEachTouch ( Touch touch, Vector2 guiTouchPos )
	{
		base.ForEachTouch( touch, guiTouchPos );
		
		//If is the same finger
		if ( lastFingerId == touch.fingerId )
		{
			Vector2 joyPosition;
							
			//from 0 to 1
			joyPosition = new Vector2( 
				( touch.position.x - touchZoneRect.center.x ) / sensitivityRelativeX, 
				( touch.position.y - touchZoneRect.center.y ) / sensitivityRelativeY ) * 2;

			// This moves only part of the way toward the target on each call, so the stick eases
			// instead of jumping.
			joyPosition = Vector2.Lerp( position, joyPosition * sensitivity, Time.deltaTime * interpolateTime );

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
}
