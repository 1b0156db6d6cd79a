/*
 * Circles the camera around the target at a fixed distance. The yaw turns 30 degrees per second,
 * starting from -45. The camera eases toward a height of 1.25 and keeps looking at the target's
 * point at ground level.
 */
using System;
using UnityEngine;

[Serializable]
public class CarCamAround : MonoBehaviour
{
	public Transform target;

	private float distance;

	private float heightDamping;

	private float rotationDamping;

	private Vector3 lastPos;

	private Vector3 currentVelocity;

	private float wantedRotationAngle;

	public float rot;

	public CarCamAround()
	{
		distance = 5f;
		heightDamping = 2f;
		rotationDamping = 3f;
		lastPos = Vector3.zero;
		currentVelocity = Vector3.zero;
	}

	public virtual void LateUpdate()
	{
		if( !target )
			return;
		Vector3 targetVelocity = ( target.position - lastPos ) / Time.deltaTime;
		targetVelocity.y = 0;
		lastPos = target.position;
		rot += Time.deltaTime;
		// After 3 seconds rot is 3, so the yaw is -45 - 90 = -135 degrees.
		wantedRotationAngle = -45 - ( rot * 30 );
		float wantedHeight = 1.25f;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		currentRotationAngle = wantedRotationAngle;
		currentHeight = Mathf.Lerp( currentHeight , wantedHeight , heightDamping * Time.deltaTime );
		Quaternion currentRotation = Quaternion.Euler( 0 , currentRotationAngle , 0 );
		Vector3 position = target.position;
		// Steps back from the target along the yaw direction by distance. The height is
		// overwritten on the next line.
		position -= currentRotation * Vector3.forward * distance;
		position.y = currentHeight;
		// A factor of 10 times deltaTime smooths the motion. At 60 fps each frame covers about a
		// sixth of the remaining gap.
		transform.position = Vector3.Lerp( transform.position , position , Time.deltaTime * 10 );
		Vector3 lookTarget = target.position;
		lookTarget.y = 0;
		transform.LookAt( lookTarget );
	}

	public virtual void Main()
	{
	}
}
