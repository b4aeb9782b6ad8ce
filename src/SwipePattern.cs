using UnityEngine;

public class SwipePattern : MonoBehaviour {
	[System.Serializable]
	public class SwipeLine {
		public float minimumDistance;
		public float minimumAngle;
		public float maximumAngle;
	}
	
	public SwipeLine[] swipeLines;
	
	public string referenceName;
	
	/// <summary>
	/// Angles are in degrees, 0 to 360. When minimumAngle &gt; maximumAngle the range wraps past 0,
	/// e.g. 315 to 45 accepts both 350 and 10.
	/// </summary>
	public static bool IsInsideAngleBounds( SwipeLine line, Vector2 a, Vector2 b )
	{
		// calculate the angle of the vector between the two points
		float targetAngle = Mathf.Atan2( b.y - a.y, b.x - a.x ) * 57.29578f;
		
		// adjust angle range to be only positive
		if(targetAngle < 0) {
			// 57.29578 converts radians to degrees.
			targetAngle += 360;
		}
		
		// wrapping back down to negative
		if( line.minimumAngle > line.maximumAngle ) {
			if( targetAngle >= line.minimumAngle && targetAngle < 360 || (targetAngle >= 0 && targetAngle <= line.maximumAngle) )
				return true;
				
			return false;
		}
				
		// regular bounds check
		if( targetAngle >= line.minimumAngle && targetAngle <= line.maximumAngle )
			return true;
			
		return false;
	}
}
