// Stand-in for the Unity engine, which is not rebuilt: the members that src/ calls, with real math, and
// Engine.Frame, the engine's frame loop. No physics or rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
	public static readonly List<GameObject> objects = new();
	internal static readonly List<Coroutine> routines = new();
	internal static int frame;

	// Start once, then Update, coroutines and LateUpdate, as the engine runs a frame.
	public static void Frame( float deltaTime )
	{
		frame++;
		Time.deltaTime = deltaTime;
		Time.time += deltaTime;
		var live = objects.SelectMany( o => o.components.OfType<MonoBehaviour>() ).ToList();
		foreach( var b in live.Where( b => b && !b.started ) )
		{
			b.started = true;
			if( b.Send( "Start" ) is IEnumerator routine )
				b.StartCoroutine_Auto( routine );
		}
		foreach( var b in live.Where( b => b ) )
			b.Send( "Update" );
		foreach( var c in routines.ToList() )
			if( c.owner && c.frame < frame && c.Ready )
				c.Step();
		routines.RemoveAll( c => c.done || !c.owner );
		foreach( var b in live.Where( b => b ) )
			b.Send( "LateUpdate" );
	}
}

public class Object
{
	public string name;
	internal bool destroyed;
	public static implicit operator bool( Object o ) => o != null && !o.destroyed;

	/// <summary>
	/// Removes at once, so code later in the same frame already sees the object gone. Unity defers
	/// the actual destruction until after the current Update loop.
	/// </summary>
	public static void Destroy( Object obj )
	{
		if( obj is Component c )
			c.gameObject.components.Remove( c );
		if( obj is GameObject g && Engine.objects.Remove( g ) )
			g.components.ForEach( k => k.destroyed = true );
		if( obj != null )
			obj.destroyed = true;
	}
}

public class GameObject : Object
{
	internal readonly List<Component> components = new();
	public readonly Transform transform;
	public GameObject( string name ) { this.name = name; transform = AddComponent<Transform>(); Engine.objects.Add( this ); }
	public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add( c ); return c; }
	public static GameObject Find( string name ) => Engine.objects.Find( o => o.name == name );

	public void SendMessage( string methodName , params object[] value )
	{
		foreach( var b in components.OfType<MonoBehaviour>().ToList() )
			b.Send( methodName , value );
	}
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() where T : Component => gameObject.components.OfType<T>().FirstOrDefault();
}

/// <summary>
/// Send finds messages with GetMethod and no binding flags, so only public Start, Update and other
/// messages are called here. Unity also calls private ones.
/// </summary>
public class MonoBehaviour : Component
{
	internal bool started;
	// Messages are found by name, as the engine does.
	internal object Send( string message , params object[] value ) => GetType().GetMethod( message )?.Invoke( this , value );
	public Coroutine StartCoroutine_Auto( IEnumerator routine ) { var c = new Coroutine { owner = this , routine = routine }; Engine.routines.Add( c ); c.Step(); return c; }
}

public class Coroutine
{
	internal MonoBehaviour owner; internal IEnumerator routine; internal object wait; internal int frame; internal bool done;
	internal bool Ready => wait is float until ? Time.time >= until : !( wait is Coroutine c ) || c.done;

	internal void Step()
	{
		frame = Engine.frame;
		done = !routine.MoveNext();
		wait = routine.Current is WaitForSeconds w ? Time.time + w.seconds : routine.Current;
	}
}

public class WaitForSeconds { internal float seconds; public WaitForSeconds( float seconds ) { this.seconds = seconds; } }

public class Transform : Component
{
	/// <summary>
	/// A plain field, so setting it keeps localPosition and the world position moves with the new
	/// parent. Unity's parent setter keeps the world position instead.
	/// </summary>
	public Transform parent;
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 position { get => parent ? parent.position + parent.rotation * localPosition : localPosition; set => localPosition = parent ? Quaternion.Inverse( parent.rotation ) * ( value - parent.position ) : value; }
	public Quaternion rotation { get => parent ? parent.rotation * localRotation : localRotation; set => localRotation = parent ? Quaternion.Inverse( parent.rotation ) * value : value; }
	public Vector3 eulerAngles => rotation.eulerAngles;
	public Vector3 localEulerAngles => localRotation.eulerAngles;
	public Vector3 forward => rotation * Vector3.forward;
	public Vector3 TransformDirection( Vector3 direction ) => rotation * direction;
	public void Rotate( Vector3 eulers ) => localRotation = localRotation * Quaternion.Euler( eulers );
	public Transform Find( string name ) => Engine.objects.Find( o => o.transform.parent == this && o.name == name )?.transform;
	// Forward toward the point, with no roll.
	public void LookAt( Vector3 worldPosition ) { var d = worldPosition - position; rotation = Quaternion.Euler( Quaternion.Degrees( -Math.Asin( d.y / Vector3.Distance( d , Vector3.zero ) ) ) , Quaternion.Degrees( Math.Atan2( d.x , d.z ) ) , 0 ); }
}

public struct Vector2 { public float x , y; }

public struct Vector3
{
	public float x , y , z;
	public Vector3( float x , float y , float z ) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new( 0 , 0 , 0 );
	public static Vector3 up => new( 0 , 1 , 0 );
	public static Vector3 forward => new( 0 , 0 , 1 );
	public static Vector3 operator +( Vector3 a , Vector3 b ) => new( a.x + b.x , a.y + b.y , a.z + b.z );
	public static Vector3 operator -( Vector3 a , Vector3 b ) => new( a.x - b.x , a.y - b.y , a.z - b.z );
	public static Vector3 operator *( Vector3 a , float d ) => new( a.x * d , a.y * d , a.z * d );
	public static Vector3 operator /( Vector3 a , float d ) => new( a.x / d , a.y / d , a.z / d );
	public static float Dot( Vector3 a , Vector3 b ) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static float Distance( Vector3 a , Vector3 b ) => ( float )Math.Sqrt( Dot( a - b , a - b ) );
	public static Vector3 Lerp( Vector3 a , Vector3 b , float t ) => a + ( b - a ) * Mathf.Clamp( t , 0 , 1 );
}

public struct Quaternion
{
	public float x , y , z , w;
	public Quaternion( float x , float y , float z , float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new( 0 , 0 , 0 , 1 );
	public static Quaternion Inverse( Quaternion q ) => new( -q.x , -q.y , -q.z , q.w );
	// The engine's order: about z, then x, then y.
	public static Quaternion Euler( float x , float y , float z ) => Turn( 0 , 1 , 0 , y ) * Turn( 1 , 0 , 0 , x ) * Turn( 0 , 0 , 1 , z );
	public static Quaternion Euler( Vector3 euler ) => Euler( euler.x , euler.y , euler.z );
	static Quaternion Turn( int x , int y , int z , double degrees ) { double s = Math.Sin( degrees * Math.PI / 360 ); return new Quaternion( ( float )( x * s ) , ( float )( y * s ) , ( float )( z * s ) , ( float )Math.Cos( degrees * Math.PI / 360 ) ); }

	public static Quaternion operator *( Quaternion a , Quaternion b ) => new(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y , a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x ,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w , a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );

	public static Vector3 operator *( Quaternion q , Vector3 v ) { var r = q * new Quaternion( v.x , v.y , v.z , 0 ) * Inverse( q ); return new Vector3( r.x , r.y , r.z ); }

	public static Quaternion Slerp( Quaternion a , Quaternion b , float t )
	{
		var d = Inverse( a ) * b;
		double sign = d.w < 0 ? -1 : 1 , half = Math.Acos( Math.Min( d.w * sign , 1 ) ) , share = Mathf.Clamp( t , 0 , 1 );
		double k = sign * ( half < 1e-6 ? share : Math.Sin( share * half ) / Math.Sin( half ) );
		return a * new Quaternion( ( float )( k * d.x ) , ( float )( k * d.y ) , ( float )( k * d.z ) , ( float )Math.Cos( share * half ) );
	}

	// Angles in 0 to 360, worked out in double so that exact turns read back exactly.
	public Vector3 eulerAngles { get { double X = x , Y = y , Z = z , W = w; return new Vector3( Degrees( Math.Asin( Math.Clamp( 2 * ( W * X - Y * Z ) , -1 , 1 ) ) ) , Degrees( Math.Atan2( 2 * ( W * Y + X * Z ) , 1 - 2 * ( X * X + Y * Y ) ) ) , Degrees( Math.Atan2( 2 * ( W * Z + X * Y ) , 1 - 2 * ( X * X + Z * Z ) ) ) ); } }

	internal static float Degrees( double radians ) { double d = radians * 180 / Math.PI % 360; return ( float )( d < 0 ? d + 360 : d ); }
}

public static class Mathf
{
	public static float Abs( float f ) => Math.Abs( f );
	public static float Clamp( float value , float min , float max ) => value < min ? min : value > max ? max : value;
	public static float Lerp( float a , float b , float t ) => a + ( b - a ) * Clamp( t , 0 , 1 );
}

/// <summary>
/// NextDouble stays below 1, so max itself is never returned. Unity's float Range can return max.
/// </summary>
public static class Random { public static float Range( float min , float max ) => min + ( float )System.Random.Shared.NextDouble() * ( max - min ); }

public static class Input
{
	public static readonly HashSet<string> keys = new(); // held keys, set by the host
	public static Touch[] touches = new Touch[0]; // set by the host
	public static bool GetKey( string name ) => keys.Contains( name );
}

public struct Touch { public TouchPhase phase; public Vector2 deltaPosition; }
public enum TouchPhase { Moved , Stationary }
public static class Debug { public static void Log( object message ) => Console.WriteLine( message ); }
public static class Time { public static float deltaTime , time; } // set by Engine.Frame

public static class Physics
{
	static readonly HashSet<int> ignored = new(); // a pair of layers as a mask of both
	public static void IgnoreLayerCollision( int layer1 , int layer2 , bool ignore ) { if( ignore ) ignored.Add( 1 << layer1 | 1 << layer2 ); else ignored.Remove( 1 << layer1 | 1 << layer2 ); }
	public static bool GetIgnoreLayerCollision( int layer1 , int layer2 ) => ignored.Contains( 1 << layer1 | 1 << layer2 );
}

public class Rigidbody : Component
{
	public float drag , maxAngularVelocity = 7;
	public Vector3 relativeTorque; // all torque given, for the host to read
	public void AddRelativeTorque( float x , float y , float z ) => relativeTorque += new Vector3( x , y , z );
}

public class Collider : Component { }
public class BoxCollider : Collider { public Vector3 center; }
public class Joint : Component { }
public class HingeJoint : Joint { }
public class Collision { public GameObject gameObject; public Vector3 relativeVelocity; } // set by the host
public class Renderer : Component { Material own; public Material material => own ??= new Material(); }
/// <summary>
/// The menu name is dropped. In Unity it places the script in the editor's Component menu.
/// </summary>
public class AddComponentMenu : Attribute { public AddComponentMenu( string menuName ) { } }

public class Material : Object
{
	readonly Dictionary<string , float> floats = new();
	public void SetFloat( string name , float value ) => floats[name] = value;
	public float GetFloat( string name ) => floats.GetValueOrDefault( name );
}
