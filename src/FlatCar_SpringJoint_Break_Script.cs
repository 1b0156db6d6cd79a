/*
 * Destroys the assigned joint and then this script once the z tilt leaves the 30-degree band
 * around upright, so this happens only once.
 */
using System;
using UnityEngine;

[Serializable]
public class FlatCar_SpringJoint_Break_Script : MonoBehaviour
{
	public Joint joint;

	public Transform ConnectedBody;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if( !( transform.eulerAngles.z <= 30 ) )
		{
			if( !( transform.eulerAngles.z >= 330 ) )
			{
				Destroy( joint );
				Destroy( this );
			}
		}
	}

	public virtual void Main()
	{
	}
}
