using UnityEngine;

public class BezierCurve : MonoBehaviour {
    /*
	 *  Reset() sets the points of the curve to default points.
	 */
    public Vector3[] points;

	/// <summary>
	/// Needs at least four points; each method indexes 0 to 3.
	/// </summary>
	public void Reset () {
		points = new Vector3[] {
			new Vector3(1f, 0f, 0f),
			new Vector3(2f, 0f, 0f),
			new Vector3(3f, 0f, 0f),
			new Vector3(4f, 0f, 0f)
		};
    }
    /*
	 * getPoint() calculates the position on the bezier curve.
	 */
	public Vector3 GetPoint (float t) {
		return transform.TransformPoint(Bezier.GetPoint(
			points[0], points[1], points[2], points[3], t)
		);

	}
    /*
	 * getVelocity() calculates the derivative at t on order to provide velocity for motion
	 * calculations.
	 */
	public Vector3 GetVelocity (float t) {
		// Subtracting the position keeps rotation and scale but drops translation. E.g. at
		// (5,0,0), a derivative (3,0,0) becomes (8,0,0) minus (5,0,0) = (3,0,0).
		return transform.TransformPoint(Bezier.GetFirstDerivative(
			points[0], points[1], points[2], points[3], t)) - transform.position;
	}
    /*
	 * getDirection() normalizes the velocity only providing the direction without the magnitude.
	 */
	public Vector3 GetDirection (float t) {
		return GetVelocity(t).normalized;
	}



}
