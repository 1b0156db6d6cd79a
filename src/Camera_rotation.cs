/*
 * Orbits the camera around a target at a fixed distance in response to touch drags. Pitch is
 * clamped to the limits. Each LateUpdate first flips the horizontal drag direction if the camera
 * is upside down relative to the target. It then adds each moving touch's delta to the stored yaw
 * and pitch and rebuilds the camera's rotation and position from them.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class Camera_rotation : MonoBehaviour
{
	public Transform target;

	public float distance;

	public float xSpeed;

	public float ySpeed;

	public int yMinLimit;

	public int yMaxLimit;

	private float x;

	private float y;

	public int xsign;

	public Camera_rotation()
	{
		distance = 10f;
		xSpeed = 250f;
		ySpeed = 120f;
		yMinLimit = -20;
		yMaxLimit = 80;
		xsign = 1;
	}

	public virtual void Start()
	{
	}

	public virtual void LateUpdate()
	{
		Vector3 cameraUp = transform.TransformDirection( Vector3.up );
		Vector3 targetUp = target.transform.TransformDirection( Vector3.up );
		if( !( Vector3.Dot( cameraUp , targetUp ) >= 0 ) )
		{
			xsign = -1;
		}
		else
		{
			xsign = 1;
		}

		Touch[] touches = Input.touches;
		for( int i = 0; i < touches.Length; i++ )
		{
			if( touches[i].phase == TouchPhase.Moved )
			{
				x += xsign * touches[i].deltaPosition.x * xSpeed * 0.02f;
				y -= touches[i].deltaPosition.y * ySpeed * 0.02f;
				y = ClampAngle( y , yMinLimit , yMaxLimit );
				Quaternion rotation = Quaternion.Euler( y , x , 0 );
				// Rotating (0, 0, -distance) puts the camera behind its own look direction, so it
				// faces the target.
				Vector3 position = rotation * new Vector3( 0 , 0 , -distance ) + target.position;
				transform.localRotation = rotation;
				transform.position = position;
			}
		}
	}

	public static float ClampAngle( float angle , float min , float max )
	{
		// Wraps the angle by 360 at most once, so -400 becomes -40 before clamping.
		if( !( angle >= -360 ) )
		{
			angle += 360;
		}

		if( !( angle <= 360 ) )
		{
			angle -= 360;
		}

		return Mathf.Clamp( angle , min , max );
	}

	public virtual void Main()
	{
	}
}
