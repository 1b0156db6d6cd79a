/*
 * Copies the target's position onto this object every frame and leaves its rotation alone.
 */
using System;
using UnityEngine;

[Serializable]
public class Camera_Horizontal_Script : MonoBehaviour
{
	public Transform Target_Transform;

	public virtual void Update()
	{
		transform.position = Target_Transform.position;
	}

	public virtual void Main()
	{
	}
}
