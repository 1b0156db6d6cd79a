/*
 * Does nothing when attached, because every method body is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class Camera_Vertical_Script : MonoBehaviour
{
	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
