/*
 * Moves the camera along its own forward axis while E or R is held, keeping it roughly between 5
 * and 80 units from its parent.
 */
using System;
using UnityEngine;

[Serializable]
public class Camera_Distance : MonoBehaviour
{
	public virtual void Update()
	{
		if( Input.GetKey( "e" ) )
		{
			if( Vector3.Distance( transform.position , transform.parent.position ) <= 5 )
				return;
			transform.position = transform.position + ( transform.forward * 0.5f );
		}
		else if( Input.GetKey( "r" ) && !( Vector3.Distance( transform.position , transform.parent.position ) >= 80 ) )
		{
			transform.position = transform.position - ( transform.forward * 0.5f );
		}
	}

	public virtual void Main()
	{
	}
}
