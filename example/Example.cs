// The start does the engine's part: a scene in code, frames with Engine.Frame, and what each script did.
using UnityEngine;

// Builds a small scene in code, one object per script, and drives it as the engine would. The
// first phase is three half-second frames with a buffer contact, the lever at x 4, key e held and
// one moving touch. The second phase sets the lever to zero, ends the contact, clears the touch
// and runs 100 frames of 0.15 s. The Debug.Log lines after each phase print what each script
// changed: rigidbody drag and torque, joint removal, buffer offset, camera poses, spin angle and a
// material float.
var lever = new GameObject( "TrainSpeedControl" ).transform;
lever.position = new Vector3( 4 , 0 , 0 );
var wheel = new GameObject( "Wheel" ).AddComponent<Rigidbody>();
wheel.transform.position = new Vector3( 0 , 0 , 10 );
// Flag is set before the first frame because, in the train test, drag and torque stay at their
// defaults until it is true.
wheel.gameObject.AddComponent<Train_Move_Script>().Flag = true;

var car = new GameObject( "FlatCar" ).AddComponent<BoxCollider>();
car.gameObject.AddComponent<FlatCar_Buffer_Move_Script>();
var buffer = new GameObject( "Buffer" ).transform;
buffer.parent = car.transform;
// In the tests, a push from an object named Rail shifts the buffer by only -0.003, while pushes
// from Buffer_Base move it about 0.05 a frame.
var push = new Collision { gameObject = new GameObject( "Buffer_Base" ) , relativeVelocity = new Vector3( 0 , 0 , 5 ) };

// Each tipped object is rolled 45° about z. At that tilt the tests expect both break scripts to
// destroy their joints on the first frame.
var hinge = Tipped().AddComponent<HingeJoint>();
hinge.gameObject.AddComponent<FlatCar_HingeJoint_Break_Script>();
var spring = Tipped().AddComponent<Joint>();
spring.gameObject.AddComponent<FlatCar_SpringJoint_Break_Script>().joint = spring;
var barrier = new GameObject( "Barrier" ).AddComponent<Barrier>();
barrier.y_offset = 1;

var follow = new GameObject( "FollowCamera" ).AddComponent<Camera_Horizontal_Script>();
follow.Target_Transform = wheel.transform;
var zoom = new GameObject( "ZoomCamera" ).AddComponent<Camera_Distance>();
zoom.transform.parent = new GameObject( "Pivot" ).transform;
zoom.transform.localPosition = new Vector3( 0 , 0 , -20 );
// The key is never released, so the zoom camera sees it held in every frame of both phases.
Input.keys.Add( "e" );
var orbit = new GameObject( "OrbitCamera" ).AddComponent<Camera_rotation>();
orbit.target = new GameObject( "OrbitTarget" ).transform;
Input.touches = new[] { new Touch { phase = TouchPhase.Moved , deltaPosition = new Vector2 { x = 10 } } };
var around = new GameObject( "AroundCamera" ).AddComponent<CarCamAround>();
around.target = wheel.transform;
new GameObject( "VerticalCamera" ).AddComponent<Camera_Vertical_Script>();

var spinner = new GameObject( "Spinner" ).AddComponent<Rotate>();
spinner.speed = new Vector3( 0 , 90 , 0 );
var scroller = new GameObject( "Scroller" ).AddComponent<SetScrollSpeed>();
scroller.speed = 0.5f;
var renderer = scroller.gameObject.AddComponent<Renderer>();

// Three long frames: buffer pushed, lever at 4, a touch moving.
for( int i = 0; i < 3; i++ )
{
	// With no physics, the host sends the contact message itself before each frame the buffer
	// should stay pressed.
	car.gameObject.SendMessage( "OnCollisionStay" , push );
	Engine.Frame( 0.5f );
}
Debug.Log( $"Train_Move_Script: drag {wheel.drag}, maxAngularVelocity {wheel.maxAngularVelocity}, torque x {wheel.relativeTorque.x}" );
Debug.Log( $"Camera_rotation: angle {orbit.transform.eulerAngles.y:F0}, position {V( orbit.transform.position )}" );
Debug.Log( $"FlatCar_HingeJoint_Break_Script: joint gone {!hinge}; FlatCar_SpringJoint_Break_Script: joint gone {!spring}" );
// Captured now because, after the release, the buffer springs back and this pushed offset can no
// longer be read.
string pushed = $"pushed z {buffer.localPosition.z:F3} (center {car.center.z:F3})";

// Lever to neutral, buffer released, then 15 s more.
lever.position = Vector3.zero;
car.gameObject.SendMessage( "OnCollisionExit" );
Input.touches = new Touch[0];
for( int i = 0; i < 100; i++ )
	Engine.Frame( 0.15f );
Debug.Log( $"FlatCar_Buffer_Move_Script: {pushed}, back z {buffer.localPosition.z:F3} (center {car.center.z:F3})" );
Debug.Log( $"Barrier: x angle {barrier.transform.localEulerAngles.x:F1} after {Time.time:F0} s" );
Debug.Log( $"Camera_Horizontal_Script: {V( follow.transform.position )}; Camera_Distance: {V( zoom.transform.position )}" );
Debug.Log( $"CarCamAround: position {V( around.transform.position )}, angle {around.transform.eulerAngles.y:F0}" );
Debug.Log( $"Rotate: angle {spinner.transform.eulerAngles.y:F0}; SetScrollSpeed: _EnvTimer {renderer.material.GetFloat( "_EnvTimer" ):F2}" );

GameObject Tipped() { var car = new GameObject( "TippedCar" ); car.transform.rotation = Quaternion.Euler( 0 , 0 , 45 ); return car; }
string V( Vector3 v ) => $"({v.x:F2} , {v.y:F2} , {v.z:F2})";
