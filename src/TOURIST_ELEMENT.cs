/*
 * Holds two visual effects. Rotate spins an object at a constant rate per second after a random
 * starting turn. SetScrollSpeed feeds an accumulating timer to the material's _EnvTimer property.
 */
using System;
using UnityEngine;

[Serializable]
public class Rotate : MonoBehaviour
{
	public Vector3 speed;

	public virtual void Start()
	{
		transform.Rotate( speed * UnityEngine.Random.Range( 0f , 1f ) );
	}

	public virtual void Update()
	{
		transform.Rotate( speed * Time.deltaTime );
	}

	public virtual void Main()
	{
	}
}

[Serializable]
public class SetScrollSpeed : MonoBehaviour
{
	public bool flipDirection;

	public float speed;

	private float timer;

	public virtual void Update()
	{
		timer += !flipDirection ? Time.deltaTime * speed : Time.deltaTime * -speed;
		GetComponent<Renderer>().material.SetFloat( "_EnvTimer" , timer );
	}

	public virtual void Main()
	{
	}
}
