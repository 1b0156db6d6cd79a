/*
 * Removes the hinge joint and this script once the object tilts more than 30 degrees either way
 * about z.
 */
using System;
using UnityEngine;

[Serializable]
public class FlatCar_HingeJoint_Break_Script : MonoBehaviour
{
	public virtual void Update()
	{
		if( !( transform.eulerAngles.z <= 30 ) )
		{
			if( !( transform.eulerAngles.z >= 330 ) )
			{
				Destroy( GetComponent<HingeJoint>() );
				Destroy( this );
			}
		}
	}

	public virtual void Main()
	{
	}
}
