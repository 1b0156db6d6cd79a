/*
 * Drives this rigidbody from a lever object, but only once Flag is true. When the lever's x lies
 * strictly between -1 and 3, high drag brakes the rigidbody. Otherwise torque proportional to x
 * spins it about its local x axis.
 */
using System;
using UnityEngine;

[Serializable]
public class Train_Move_Script : MonoBehaviour
{
	public bool Flag;

	public GameObject TrainSpeedControl;

	public virtual void Start()
	{
		GetComponent<Rigidbody>().maxAngularVelocity = 200;
		// Layer 8 ignores the default layer but still collides with itself.
		Physics.IgnoreLayerCollision( 0 , 8 , true );
		Physics.IgnoreLayerCollision( 8 , 8 , false );
		TrainSpeedControl = GameObject.Find( "TrainSpeedControl" );
	}

	public virtual void Update()
	{
		if( !Flag )
			return;
		if( !( TrainSpeedControl.transform.position.x <= -1 ) && !( TrainSpeedControl.transform.position.x >= 3 ) )
		{
			GetComponent<Rigidbody>().drag = 8;
		}
		else
		{
			GetComponent<Rigidbody>().drag = 1;
			// With x at 4 and 60 fps, this gives about 267 torque per frame.
			float torque = ( TrainSpeedControl.transform.position.x * 4000 ) * Time.deltaTime;
			Debug.Log( torque );
			GetComponent<Rigidbody>().AddRelativeTorque( torque , 0 , 0 );
		}
	}

	public virtual void Main()
	{
	}
}
