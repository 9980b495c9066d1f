using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts that need no Game, run through the stand-in's frame loop as Unity runs them.
public class EngineScriptsTests
{
	// Drives a CameraManager each frame, as Game.Update does.
	class CameraDriver : MonoBehaviour
	{
		public CameraManager cameraMan;
		/// <summary>
		/// CameraManager is not a component, so this script gives it a per-frame Update with the
		/// frame's delta time.
		/// </summary>
		void Update() { cameraMan.Update(Time.deltaTime); }
	}

	static CameraManager NewCameraManager()
	{
		Engine.Reset();
		GameObject goCamera = new GameObject("Main Camera");
		goCamera.tag = "MainCamera";
		goCamera.AddComponent<Camera>();
		CameraManager cameraMan = new CameraManager();
		goCamera.AddComponent<CameraDriver>().cameraMan = cameraMan;
		return cameraMan;
	}

	static CameraNode Node(CameraNode.IterateMode mode, Transform target, float time)
	{
		CameraNode node = new CameraNode();
		node.type = CameraNode.CameraNodeType.TargetPositionAndLookAt;
		node.mode = mode;
		node.targetPosition = node.targetLookAt = target;
		node.time = time;
		node.speedPosition = 5f;
		node.speedLookAt = 5f;
		return node;
	}

	[Fact]
	public void CameraTimedNodeHandsOverWhenItsTimeIsSpentAndProximityNodeWhenClose()
	{
		CameraManager cameraMan = NewCameraManager();
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(0, 0, 50);
		CameraNode nodeProximity = Node(CameraNode.IterateMode.Proximity, target, 0);
		nodeProximity.cameraDistance = 0;
		nodeProximity.cameraHeight = 0;
		nodeProximity.proximityThreasholdForPosition = 1f;
		// Node 0 lasts 1 s. Node 1 hands over once the camera is within 1 of the target; its
		// distance and height of 0 put the goal on the target itself. Node 2 lasts 100 s, longer
		// than the test runs.
		cameraMan.AddNode(Node(CameraNode.IterateMode.Timed, target, 1f));
		cameraMan.AddNode(nodeProximity);
		cameraMan.AddNode(Node(CameraNode.IterateMode.Timed, target, 100f));

		Engine.Run(0.5f);
		Assert.Equal(0, cameraMan.index);
		// At 1.1 s, node 0's second is spent.
		Engine.Run(0.6f);
		Assert.Equal(1, cameraMan.index);
		// Five more seconds bring the camera within 1 of the target at z 50.
		Engine.Run(5f);
		Assert.Equal(2, cameraMan.index);

		cameraMan.GotoNode(0);
		// GotoLastNode picks the last index, 2, whatever the current node.
		cameraMan.GotoLastNode();
		Assert.Equal(2, cameraMan.index);
	}

	static GameObject NewCube<T>(Vector3 position, float proximity) where T : BaseEnemyCube
	{
		GameObject goCube = new GameObject("Cube");
		goCube.AddComponent<Rigidbody>().useGravity = false;
		goCube.transform.position = position;
		T cube = goCube.AddComponent<T>();
		cube.proximityDistanceToActivate = proximity;
		cube.proximityProgram = BaseEnemyCube.EnemyProgram.attack;
		cube.MovementForce = 1f;
		return goCube;
	}

	static BaseEnemyCube.EnemyProgram ProgramOf(BaseEnemyCube cube)
	{
		return (BaseEnemyCube.EnemyProgram)typeof(BaseEnemyCube).GetField("currentProgram", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(cube);
	}

	static GameObject NewPlayer(Vector3 position)
	{
		GameObject goPlayer = new GameObject("Hero_1");
		goPlayer.tag = "Player";
		goPlayer.transform.position = position;
		return goPlayer;
	}

	[Fact]
	public void EnemyCubeSwitchesToItsProximityProgramNearThePlayerAndAngryCubeHopsTowardIt()
	{
		Engine.Reset();
		GameObject goCube = NewCube<AngryCube>(Vector3.zero, 20f);
		AngryCube cube = goCube.GetComponent<AngryCube>();
		// The cube runs with no Player in the scene before one appears.
		Engine.Run(0.1f);

		// The player comes into the level after the cube has started.
		GameObject goPlayer = NewPlayer(new Vector3(0, 0, 100));
		Engine.Run(0.1f);
		// At 100 away, beyond the 20 set by NewCube, the cube stays idle.
		Assert.Equal(BaseEnemyCube.EnemyProgram.idle, ProgramOf(cube));

		goPlayer.transform.position = new Vector3(0, 0, 10);
		// At 10 away it takes its proximity program, attack, and moves toward +z.
		Engine.Run(1f);
		Assert.Equal(BaseEnemyCube.EnemyProgram.attack, ProgramOf(cube));
		Rigidbody body = goCube.GetComponent<Rigidbody>();
		Assert.True(body.velocity.z > 0f, "hops toward the player");
		Assert.True(goCube.transform.position.z > 0f);

		goPlayer.transform.position = new Vector3(0, 0, 500);
		Engine.Run(0.1f);
		Assert.Equal(BaseEnemyCube.EnemyProgram.idle, ProgramOf(cube));
	}

	[Fact]
	public void ScaredCubeHopsAwayFromThePlayer()
	{
		Engine.Reset();
		NewPlayer(new Vector3(0, 0, 10));
		GameObject goCube = NewCube<ScaredCube>(Vector3.zero, 0f);

		Engine.Run(1f);
		// A forward z below -0.9 means the cube faces within about 26 degrees of -z, away from the
		// player at z 10.
		Assert.True(goCube.transform.forward.z < -0.9f, "faces away from the player");
		Assert.True(goCube.transform.position.y > 0f, "hops");
	}

	[Fact]
	public void PadControllerReadsKnownPadsOnly()
	{
		Engine.Reset();
		PadController pads = new GameObject("Pads").AddComponent<PadController>();
		Input.joystickNames = new string[] { "XBOX 360 For Windows", "Some Other Pad" };
		Engine.Frame(1f / 60f);
		// Only the first name is a pad type that PadController knows.
		Assert.True(pads.KnownPad(0));
		Assert.False(pads.KnownPad(1));

		Input.SetButton("joystick 1 button 0", true);
		// 0.1 on the X axis reads back as 0, while 0.8 on Y passes unchanged.
		Input.SetAxis("1_X axis", 0.1f);
		Input.SetAxis("1_Y axis", 0.8f);
		Engine.Frame(1f / 60f);
		Assert.True(pads.isPressed(0, ControllerButtons.BUTA));
		Assert.True(pads.isDown(0, ControllerButtons.BUTA));
		Assert.Equal(0f, pads.getAnalog(0, ControllerAnalogs.LEFTX));
		Assert.Equal(0.8f, pads.getAnalog(0, ControllerAnalogs.LEFTY));

		Engine.Frame(1f / 60f);
		// isPressed holds only on the frame the button goes down, while isDown, even without a pad
		// index, stays true while it is held.
		Assert.False(pads.isPressed(0, ControllerButtons.BUTA));
		Assert.True(pads.isDown(ControllerButtons.BUTA));

		// The engine may list more joysticks than the four pads read, disconnected ones among them.
		Input.joystickNames = new string[] { "", "", "XBOX 360 For Windows", "", "XBOX 360 For Windows" };
		Input.SetButton("joystick 3 button 0", true);
		Engine.Frame(1f / 60f);
		// Five joysticks are listed but the count stops at 4; joystick 3's button shows on pad
		// index 2.
		Assert.Equal(4, pads.PadCount());
		Assert.True(pads.isDown(2, ControllerButtons.BUTA));
		// Input is static, so the list is emptied for later tests.
		Input.joystickNames = new string[0];
	}

	[Fact]
	public void TimedMoverGoesToItsTargetWaitsReturnsAndStartsOver()
	{
		Engine.Reset();
		GameObject goMover = new GameObject("Platform");
		TimedMover mover = goMover.AddComponent<TimedMover>();
		mover.targetPosition = new Vector3(0, 10, 0);
		mover.timeToTargetPosition = 1f;
		mover.timeToWaitBeforeReturn = 1f;

		Engine.Run(0.5f);
		float y = goMover.transform.localPosition.y;
		// Halfway through the 1 s move, the platform is strictly between start and target.
		Assert.True(y > 0f && y < 10f);
		Engine.Run(0.75f);
		// At 1.25 s it has arrived and waits at y 10.
		Assert.Equal(10f, goMover.transform.localPosition.y, 3);
		float lowest = 10f;
		// Ninety frames of 1/60 s cover 1.5 s, during which it returns to y 0.
		for(int frame = 0; frame < 90; frame++) {
			Engine.Frame(1f / 60f);
			lowest = Mathf.Min(lowest, goMover.transform.localPosition.y);
		}
		Assert.Equal(0f, lowest, 3);
		Engine.Run(0.5f);
		// Half a second later it is rising again.
		Assert.True(goMover.transform.localPosition.y > 0f, "starts over");
	}
}
