/*
 * Animates a railcar buffer. While it touches an object named Buffer_Base, the child Buffer and
 * this collider's center slide along local z at a speed taken from the impact, until z reaches
 * 0.14. Otherwise both drift back by 0.003 per frame until z reaches -0.14.
 */
using System;
using UnityEngine;

[Serializable]
public class FlatCar_Buffer_Move_Script : MonoBehaviour
{
	public bool Buffer_Flag;

	public Transform Buffer;

	public BoxCollider Buffer_Collider;

	public float Velocity;

	public int Reverse;

	public FlatCar_Buffer_Move_Script()
	{
		Reverse = 1;
	}

	public virtual void Start()
	{
		Buffer = transform.Find( "Buffer" );
		Buffer_Collider = GetComponent<BoxCollider>();
		// Only an exact yaw of 180 counts as a turned-around car, which reverses the push
		// direction.
		if( transform.localEulerAngles.y == 180 )
			Reverse = -1;
	}

	public virtual void OnCollisionStay( Collision collision )
	{
		if( collision.gameObject.name == "Buffer_Base" )
		{
			Buffer_Flag = true;
			// A relative z speed of 5 gives 0.05 per frame, negated for reversed cars.
			Velocity = ( Mathf.Abs( collision.relativeVelocity.z ) / 100 ) * Reverse;
		}
	}

	public virtual void OnCollisionExit()
	{
		Buffer_Flag = false;
	}

	public virtual void Update()
	{
		if( Buffer_Flag && !( Buffer.localPosition.z >= 0.14f ) )
		{
			Vector3 localPosition = Buffer.localPosition;
			localPosition.z += Velocity;
			Buffer.localPosition = localPosition;
			Vector3 center = Buffer_Collider.center;
			center.z += Velocity;
			Buffer_Collider.center = center;
			return;
		}

		if( !( Buffer.localPosition.z <= -0.14f ) )
		{
			Vector3 localPosition = Buffer.localPosition;
			localPosition.z -= 0.003f;
			Buffer.localPosition = localPosition;
			Vector3 center = Buffer_Collider.center;
			center.z -= 0.003f;
			Buffer_Collider.center = center;
		}
	}

	public virtual void Main()
	{
	}
}
