using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Barrier : MonoBehaviour
{
	public float y_offset;

	public virtual IEnumerator Start()
	{
		// y_offset is never changed here, so with 0 the loop never runs and otherwise the barrier
		// cycles for as long as the object lives.
		while( y_offset != 0 )
		{
			yield return new WaitForSeconds( UnityEngine.Random.Range( 5f , 7f ) );
			// Yielding the nested coroutine waits for the whole swing (5 to 7 s) before the next
			// pause starts.
			yield return StartCoroutine_Auto( RotateDoor( new Vector3( 90 , 0 , 0 ) , UnityEngine.Random.Range( 5f , 7f ) ) );
			yield return new WaitForSeconds( UnityEngine.Random.Range( 5f , 7f ) );
			yield return StartCoroutine_Auto( RotateDoor( new Vector3( -90 , 0 , 0 ) , UnityEngine.Random.Range( 5f , 7f ) ) );
		}
	}

	public virtual IEnumerator RotateDoor( Vector3 rotate , float time  )
	{
		var initialRot = transform.localRotation; // 現在の角度
		// The target is relative to the current rotation, so +90 followed by -90 brings the door
		// back to where it started.
		var targetRot = transform.localRotation * Quaternion.Euler( rotate ); // 目的の角度
		  
		var t = 0.0f; // 経過時間
		while ( t < 1.0f )
		{
		  transform.localRotation = Quaternion.Slerp( initialRot , targetRot , t ); // 補完
		  // t is the fraction of the swing done. For example, time 6 at 60 fps adds about 0.0028
		  // per frame.
		  t += Time.deltaTime / time; // かかる時間で割り時間を進める
		  yield return null;
		}
		transform.localRotation = targetRot; // the loop ends with t past 1: land on the target
	}

	public virtual void Main()
	{
	}
}
