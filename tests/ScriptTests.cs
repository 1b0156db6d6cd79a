/*
 * xUnit tests for each script. Each test builds fresh objects, sets Input and the fields the host
 * would set, steps Engine.Frame, and then checks transforms, rigidbody values, material floats or
 * whether components survive. All tests share the static engine object list, input and time. That
 * is why the constructor destroys every object and clears input before each test, and why parallel
 * runs are turned off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class ScriptTests
{
	/// <summary>
	/// Time.time is not reset here and keeps growing from test to test. Coroutines left from an
	/// earlier test lose their owner and are dropped on the next frame.
	/// </summary>
	public ScriptTests()
	{
		foreach( var o in Engine.objects.ToList() )
			Object.Destroy( o );
		Input.keys.Clear();
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// One frame defaults to 0.1 s, so a frame count reads as tenths of a second. Near passes when
	/// the vectors lie within 0.001 of each other.
	/// </summary>
	static void Frames( int count = 1 , float deltaTime = 0.1f ) { for( int i = 0; i < count; i++ ) Engine.Frame( deltaTime ); }
	static void Near( Vector3 expected , Vector3 actual ) => Assert.InRange( Vector3.Distance( expected , actual ) , 0 , 1e-3f );

	[Fact]
	public void BarrierPausesThenSwingsToNinetyAndBack()
	{
		var still = new GameObject( "still" ).AddComponent<Barrier>();
		var barrier = new GameObject( "barrier" ).AddComponent<Barrier>();
		barrier.y_offset = 1;
		// Maps the 0 to 360 reading into -180 to 180. For example, 350 becomes (530 % 360) - 180 =
		// -10, so a small backward swing is not read as nearly a full turn.
		float X() => ( barrier.transform.localEulerAngles.x + 180 ) % 360 - 180;
		// The barrier rests through 4.9 s, has started swinging by 9.5 s, sits between 88° and 90°
		// at 14.5 s, and comes back within 2° of zero within 150 more frames. The barrier left at
		// its default y_offset never turns.
		Frames( 49 );
		Assert.Equal( 0 , X() );
		Frames( 46 );
		Assert.InRange( X() , 1 , 85 );
		Frames( 50 );
		Assert.InRange( X() , 88 , 90 );
		for( int i = 0; i < 150 && X() > 2; i++ )
			Frames();
		Assert.InRange( X() , -2 , 2 );
		Assert.Equal( Quaternion.identity , still.transform.localRotation );
	}

	[Fact]
	public void CameraDistanceZoomsInWithEAndOutWithR()
	{
		var camera = new GameObject( "camera" ).transform;
		camera.parent = new GameObject( "pivot" ).transform;
		camera.localPosition = new Vector3( 0 , 0 , -10 );
		camera.gameObject.AddComponent<Camera_Distance>();
		Input.keys.Add( "e" );
		// Holding e for 21 frames takes the camera from z -10 to exactly -5. Then 200 frames of r
		// take it to exactly -80.
		Frames( 21 );
		Assert.Equal( -5f , camera.position.z );
		Input.keys.Clear();
		Input.keys.Add( "r" );
		Frames( 200 );
		Assert.Equal( -80f , camera.position.z );
	}

	[Fact]
	public void CameraHorizontalFollowsPositionOnly()
	{
		var camera = new GameObject( "camera" ).AddComponent<Camera_Horizontal_Script>();
		camera.Target_Transform = new GameObject( "target" ).transform;
		// The camera is given a 30° yaw first, so the test shows that only the target's position
		// is copied.
		camera.transform.rotation = Quaternion.Euler( 0 , 30 , 0 );
		camera.Target_Transform.position = new Vector3( 4 , 5 , 6 );
		Frames();
		Assert.Equal( camera.Target_Transform.position , camera.transform.position );
		Assert.Equal( 30 , camera.transform.eulerAngles.y , 1e-3 );
	}

	[Fact]
	public void CameraRotationOrbitsTheTargetOnMovingTouches()
	{
		var orbit = new GameObject( "orbit" ).AddComponent<Camera_rotation>();
		var target = orbit.target = new GameObject( "target" ).transform;
		target.position = new Vector3( 1 , 2 , 3 );
		// A Stationary touch leaves the camera at the origin. Once the same touch is Moved, a drag
		// of x 10, y -100 gives angles (80, 50, 0), with the camera 10 units back from the target
		// along its forward.
		Input.touches = new[] { new Touch { phase = TouchPhase.Stationary , deltaPosition = new Vector2 { x = 10 , y = -100 } } };
		Frames();
		Assert.Equal( Vector3.zero , orbit.transform.position );
		Input.touches[0].phase = TouchPhase.Moved;
		Frames();
		Near( new Vector3( 80 , 50 , 0 ) , orbit.transform.eulerAngles );
		Near( target.position , orbit.transform.position + orbit.transform.forward * 10 );
		// Upside down to the target, the drag turns back; y stops at yMinLimit.
		target.rotation = Quaternion.Euler( 0 , 0 , 180 );
		Input.touches[0].deltaPosition = new Vector2 { x = 10 , y = 100 };
		Frames();
		Near( Quaternion.Euler( -20 , 0 , 0 ) * Vector3.forward , orbit.transform.forward );
		// -370 plus one 360 gives -10. -730 only reaches -370, which lies inside -400 to 400, so
		// this checks that 360 is added just once.
		Assert.Equal( -10 , Camera_rotation.ClampAngle( -370 , -360 , 360 ) );
		Assert.Equal( -370 , Camera_rotation.ClampAngle( -730 , -400 , 400 ) );
	}

	[Fact]
	public void CarCamAroundOrbitsItsTargetAndStaysPutWithout()
	{
		var idle = new GameObject( "idle" ).AddComponent<CarCamAround>();
		idle.transform.position = new Vector3( 1 , 2 , 3 );
		var camera = new GameObject( "camera" ).AddComponent<CarCamAround>();
		var target = camera.target = new GameObject( "target" ).transform;
		target.position = new Vector3( 0 , 3 , 10 );
		Vector3 Orbit( float angle , float height ) { var p = target.position - Quaternion.Euler( 0 , angle , 0 ) * Vector3.forward * 5; p.y = height; return p; }
		Frames();
		Near( Orbit( -48 , 0.25f ) , camera.transform.position );
		// Between the first and 41st frame the angle goes from -48 to -168 and the height from
		// 0.25 to 1.25, which is 3° and 0.025 a frame. The camera ends facing the ground point
		// under the target.
		Frames( 40 );
		Near( Orbit( -168 , 1.25f ) , camera.transform.position );
		var ground = new Vector3( 0 , 0 , 10 ) - camera.transform.position;
		Near( ground , camera.transform.forward * Vector3.Distance( ground , Vector3.zero ) );
		Assert.Equal( new Vector3( 1 , 2 , 3 ) , idle.transform.position );
	}

	[Fact]
	public void FlatCarBufferIsPushedByBufferBaseAndSpringsBack()
	{
		FlatCar_Buffer_Move_Script Car( float turn )
		{
			var car = new GameObject( "car" );
			car.transform.rotation = Quaternion.Euler( 0 , turn , 0 );
			car.AddComponent<BoxCollider>();
			new GameObject( "Buffer" ).transform.parent = car.transform;
			return car.AddComponent<FlatCar_Buffer_Move_Script>();
		}
		// The car turned 180° about y gets the same pushes, yet its buffer ends at -0.203, the
		// other way from the unturned car's 0.144.
		var car = Car( 0 );
		var turned = Car( 180 );
		var push = new Collision { gameObject = new GameObject( "Rail" ) , relativeVelocity = new Vector3( 0 , 0 , -5 ) };
		car.gameObject.SendMessage( "OnCollisionStay" , push );
		Frames();
		Assert.Equal( -0.003 , car.Buffer.localPosition.z , 1e-4 );
		push.gameObject.name = "Buffer_Base";
		for( int i = 0; i < 4; i++ )
		{
			car.gameObject.SendMessage( "OnCollisionStay" , push );
			turned.gameObject.SendMessage( "OnCollisionStay" , push );
			Frames();
		}
		// Three pushes of 0.05 pass 0.14; the fourth frame springs back instead.
		Assert.Equal( 0.144 , car.Buffer.localPosition.z , 1e-4 );
		Assert.Equal( -0.203 , turned.Buffer.localPosition.z , 1e-4 );
		car.gameObject.SendMessage( "OnCollisionExit" );
		// After release, 200 frames settle the buffer between -0.143 and -0.14, and the collider
		// center matches the buffer's z.
		Frames( 200 );
		Assert.InRange( car.Buffer.localPosition.z , -0.143f , -0.14f );
		Assert.Equal( car.Buffer.localPosition.z , car.Buffer_Collider.center.z );
	}

	[Theory]
	[InlineData( 45f , true )]
	[InlineData( 315f , true )]
	[InlineData( 20f , false )]
	[InlineData( 340f , false )]
	public void FlatCarJointsBreakWhenTippedPastThirtyDegrees( float tilt , bool breaks )
	{
		var hinged = new GameObject( "hinged" );
		var sprung = new GameObject( "sprung" );
		// Rolls of 45° and 315° break and 20° and 340° hold, so the tilt is judged both ways from
		// upright.
		hinged.transform.rotation = sprung.transform.rotation = Quaternion.Euler( 0 , 0 , tilt );
		var hinge = hinged.AddComponent<HingeJoint>();
		var hingeScript = hinged.AddComponent<FlatCar_HingeJoint_Break_Script>();
		var springScript = sprung.AddComponent<FlatCar_SpringJoint_Break_Script>();
		var spring = springScript.joint = sprung.AddComponent<Joint>();
		Frames();
		// Each component turns into a bool through the implicit operator, which is false once
		// Destroy has marked it. So all four components are either gone or all kept.
		Assert.Equal( new[] { !breaks , !breaks , !breaks , !breaks } , new bool[] { hinge , hingeScript , spring , springScript } );
	}

	[Fact]
	public void RotateStartsAtARandomAngleThenTurnsBySpeed()
	{
		var spinner = new GameObject( "spinner" ).AddComponent<Rotate>();
		spinner.speed = new Vector3( 0 , 90 , 0 );
		Frames();
		// One 0.1 s frame at 90°/s adds 9°, so the first reading lies above 9 and at most 99. The
		// 0.2 s frame then adds 18°.
		float first = spinner.transform.eulerAngles.y;
		Assert.InRange( first , 9.001f , 99 );
		Engine.Frame( 0.2f );
		Assert.Equal( first + 18 , spinner.transform.eulerAngles.y , 1e-3 );
	}

	[Fact]
	public void SetScrollSpeedAdvancesTheTimerAndFlips()
	{
		var scroll = new GameObject( "scroller" ).AddComponent<SetScrollSpeed>();
		var material = scroll.gameObject.AddComponent<Renderer>().material;
		scroll.speed = 2;
		// Two frames of 0.25 s at speed 2 give 1. With flipDirection set, one more frame takes
		// away 0.5.
		Frames( 2 , 0.25f );
		Assert.Equal( 1 , material.GetFloat( "_EnvTimer" ) , 1e-4 );
		scroll.flipDirection = true;
		Frames( 1 , 0.25f );
		Assert.Equal( 0.5 , material.GetFloat( "_EnvTimer" ) , 1e-4 );
	}

	[Fact]
	public void TrainMoveDrivesTheWheelFromTheLever()
	{
		var lever = new GameObject( "TrainSpeedControl" ).transform;
		var train = new GameObject( "wheel" ).AddComponent<Train_Move_Script>();
		var body = train.gameObject.AddComponent<Rigidbody>();
		void Lever( float x ) { lever.position = new Vector3( x , 0 , 0 ); Frames(); }
		// With Flag unset, a frame at lever 4 sets maxAngularVelocity to 200, makes layers 0 and 8
		// ignore each other and stores the lever's object, but leaves drag at 0.
		Lever( 4 );
		Assert.Equal( 200 , body.maxAngularVelocity );
		Assert.True( Physics.GetIgnoreLayerCollision( 0 , 8 ) );
		Assert.False( Physics.GetIgnoreLayerCollision( 8 , 8 ) );
		Assert.Same( lever.gameObject , train.TrainSpeedControl );
		Assert.Equal( 0 , body.drag );
		train.Flag = true;
		// Lever 2.9 gives drag 8 and no torque, and lever 4 gives drag 1 and 1600 of x torque.
		// Since relativeTorque adds up, the frames at 3 and -1 together add 800 to reach 2400.
		Lever( 2.9f );
		Assert.Equal( 8 , body.drag );
		Assert.Equal( Vector3.zero , body.relativeTorque );
		Lever( 4 );
		Assert.Equal( 1 , body.drag );
		Near( new Vector3( 1600 , 0 , 0 ) , body.relativeTorque );
		Lever( 3 );
		Lever( -1 );
		Near( new Vector3( 2400 , 0 , 0 ) , body.relativeTorque );
	}
}
