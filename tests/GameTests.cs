/*
 * Drives the whole game through Program's text commands and checks the scene that results. Each
 * test calls Start (desktop or Android), feeds command scripts through Play, and then reads named
 * objects and their components through Find. Capture swaps Console.Out around each action so tests
 * can count printed lines such as ad and scene-load messages. The scene, input, time and settings
 * sit in static state that every test shares, so the assembly attribute turns off parallel runs
 * and each test begins with Start.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BzKovSoft.RagdollTemplate.Scripts.Charachter;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Aeroplane;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Places the Player at (0,1,4), near enough the Car to board, presses E and runs four steps;
	/// tests use it as the common way to get seated in the Car.
	/// </summary>
	const string Board = "place Player 0 1 4;key E;run 4";

	static string Start(bool android = false) { return Capture(() => Program.Start(android)); }

	/// <summary>
	/// Each argument is split on ';', so one argument may carry a whole script such as Board;
	/// commands run in order and everything they print is returned.
	/// </summary>
	static string Play(params string[] lines) {
		return Capture(() => { foreach (string line in lines.SelectMany(l => l.Split(';'))) Program.Do(line); });
	}

	static string Capture(Action act) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// The finally block restores the console even if a command throws, so later tests don't
		// write into a discarded StringWriter.
		try { act(); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	static T Of<T>(string name) { return Program.Find(name).GetComponent<T>(); }
	static bool Active(string name) { return Program.Find(name).activeSelf; }
	static Player ThePlayer { get { return Of<Player>("Player"); } }
	static GameManager Manager { get { return Of<GameManager>("GameManager"); } }
	/// <summary>
	/// Counts whole output lines equal to the pattern; Multiline anchors plus the optional \r
	/// accept both line-ending styles. The text is used as a regex, so metacharacters in it are not
	/// taken literally.
	/// </summary>
	static int Count(string text, string line) { return Regex.Matches(text, "^" + line + "\r?$", RegexOptions.Multiline).Count; }

	/// <summary>
	/// Pressing E away from any vehicle must leave the Player unseated and the EnterButton hidden;
	/// after moving within range, either the E key or a press-and-release of the on-screen button
	/// must seat the Player in CarSeat with both car scripts flagged.
	/// </summary>
	[Theory]
	[InlineData("key E;run 3")]
	[InlineData("ui EnterVehicleDown;run 2;ui EnterVehicleUp;run 2")]
	public void BoardingSeatsThePlayerNearAVehicleOnly(string enter) {
		Start();
		Play("key E", "run 3");
		Assert.Null(ThePlayer.TheVehicle);
		Assert.False(Active("EnterButton"));
		Play("place Player 0 1 4", "run 1");
		Assert.True(Active("EnterButton"));
		Play(enter);
		Assert.True(ThePlayer.IsDriving);
		Assert.Equal("CarSeat", ThePlayer.transform.parent.name);
		Assert.Equal("Driving", Of<Animator>("Player").state);
		Assert.True(Of<Car>("Car").InCar);
		Assert.True(Of<CarUserControl>("Car").inCar);
	}

	/// <summary>
	/// Axes pass straight through to CarUserControl; holding Fire1 shows FreeLookCamera and
	/// releasing it returns to CarCamera.
	/// </summary>
	[Fact]
	public void DesktopDrivingFeedsTheCarAndFire1SwapsTheCameras() {
		Start();
		Play(Board, "axis Horizontal 0.5", "axis Vertical -1", "run 1");
		Assert.Equal(0.5f, Of<CarUserControl>("Car").h);
		Assert.Equal(-1f, Of<CarUserControl>("Car").v);
		Assert.Equal("Car", Of<AutoCam>("CarCamera").Target.name);
		Play("hold Fire1", "run 1");
		Assert.True(Active("FreeLookCamera") && !Active("CarCamera"));
		Play("release Fire1", "run 1");
		Assert.True(!Active("FreeLookCamera") && Active("CarCamera"));
	}

	/// <summary>
	/// Worked numbers: three steps of accelerate at a tenth per step give v = 0.3, and tilt 0.3 at
	/// sensitivity 2 gives h = 0.6.
	/// </summary>
	[Fact]
	public void AndroidDrivingSteersByTouchOrTilt() {
		Start(android: true);
		Play(Board, "ui TouchControl", "ui RightDown", "ui AccelerateDown", "run 3");
		Assert.Equal(1f, Of<CarUserControl>("Car").h);
		Assert.Equal(0.3f, Of<CarUserControl>("Car").v, 3);
		Play("ui TiltControl", "slider Sensitivity 2", "tilt 0.3", "run 1");
		Assert.Equal(0.6f, Of<CarUserControl>("Car").h, 3);
	}

	/// <summary>
	/// The plane is boarded from x = 33.5. Desktop steers by axes with Fire2 for air brakes,
	/// Android by stick with the Jump button. Seated the plane has mass 1; after leaving, the
	/// assertions expect mass 1000, throttle 0 and air brakes back on.
	/// </summary>
	[Theory]
	[InlineData(false, "axis Horizontal 0.2;axis Vertical 0.7;hold Fire2", "release Fire2")]
	[InlineData(true, "stick 0.2 0.7;ui JumpDown", "ui JumpUp")]
	public void FlyingThePlaneFeedsItsControlsUntilLeft(bool android, string steer, string brakesOff) {
		Start(android);
		Play("place Player 33.5 1 0", "key E", "run 3", steer, "run 1");
		AeroplaneUserControl2Axis plane = Of<AeroplaneUserControl2Axis>("Plane");
		Assert.True(plane.InCar && plane.airBrakes);
		Assert.Equal((0.2f, 0.7f, 1f), (plane.roll, plane.pitch, Of<Rigidbody>("Plane").mass));
		Play(brakesOff, "run 1");
		Assert.False(plane.airBrakes);
		Play("key E", "run 2");
		Assert.True(!plane.InCar && plane.airBrakes);
		Assert.Equal((0f, 1000f), (plane.throttle, Of<Rigidbody>("Plane").mass));
	}

	/// <summary>
	/// A speed of exactly 5 still counts as a calm exit: the Player stands at CarStandPos,
	/// unparented, and is Grounded one step later.
	/// </summary>
	[Fact]
	public void LeavingAtFiveUnitsASecondStepsOutAtTheStandPosition() {
		Start();
		Play(Board, "push Car 5 0 0", "key E", "run 1");
		Assert.Equal(Program.Find("CarStandPos").transform.position, ThePlayer.transform.position);
		Assert.Null(ThePlayer.transform.parent);
		Assert.False(ThePlayer.IsDriving || Of<Car>("Car").InCar || ThePlayer.IsRagdolled);
		Play("run 1");
		Assert.Equal("Grounded", Of<Animator>("Player").state);
		Assert.NotNull(Of<BzThirdPersonControl>("Player"));
		Assert.NotNull(Of<BzRagdoll>("Player"));
		Assert.NotNull(Of<BzThirdPersonRigid>("Player"));
	}

	/// <summary>
	/// At 5.01, just past the limit, the Player dives out one unit in -x from the seat, ragdolled,
	/// and a Bomb appears at CarBombPoint and is gone within 60 steps.
	/// </summary>
	[Fact]
	public void LeavingFasterDivesOutAndLeavesABomb() {
		Start();
		Play(Board, "push Car 5.01 0 0", "key E", "run 1");
		Assert.Equal(Program.Find("CarSeat").transform.position + new Vector3(-1, 0, 0), ThePlayer.transform.position);
		Assert.True(ThePlayer.IsRagdolled && Of<BzRagdoll>("Player").Dive && Of<Animator>("Player").applyRootMotion);
		Assert.False(ThePlayer.IsDriving);
		Assert.Equal(Program.Find("CarBombPoint").transform.position, Program.Find("Bomb(Clone)").transform.position);
		Play("run 60");
		Assert.Null(Program.Find("Bomb(Clone)"));
	}

	/// <summary>
	/// Both a falling Player and a falling Car with the Player inside drop below y = -50; within 30
	/// steps there must be exactly one ad and one reload, leaving the Player back at (0,1,0).
	/// </summary>
	[Theory]
	[InlineData("place Player 0 -60 0")]
	[InlineData(Board + ";place Car 0 -60 6")]
	public void FallingBelowMinusFiftyShowsOneAdAndRestarts(string fall) {
		Start();
		string output = Play(fall, "run 30");
		Assert.Equal(1, Count(output, "interstitial shown"));
		Assert.Equal(1, Count(output, "scene 0 loaded"));
		Assert.Equal(new Vector3(0, 1, 0), ThePlayer.transform.position);
	}

	/// <summary>
	/// With Time.time at 1/60 per step, 7190 steps are just under 120 s and 7210 just over, so the
	/// ad lands in between; the 600 paused steps must not count toward the next one.
	/// </summary>
	[Fact]
	public void AnInterstitialComesEveryTwoMinutesOfPlay() {
		Start();
		Assert.Equal(0, Count(Play("run 7190"), "interstitial shown"));
		Assert.Equal(1, Count(Play("run 20"), "interstitial shown"));
		Assert.Equal(0, Count(Play("ui PauseGame", "run 600", "ui ResumeGame", "run 7190"), "interstitial shown"));
		Assert.Equal(1, Count(Play("run 20"), "interstitial shown"));
	}

	[Fact]
	public void PauseResumeRestartAndQuit() {
		Start();
		Play("run 1", "ui PauseGame", "run 10");
		// Time.time stays at one step's worth because the ten paused steps run with timeScale 0.
		Assert.Equal((0f, 0f, 1 / 60f), (Time.timeScale, AudioListener.volume, Time.time));
		Assert.True(!Active("HUD") && Active("PausedHolder"));
		Play("ui ResumeGame", "run 1");
		Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
		Assert.True(Active("HUD") && !Active("PausedHolder"));
		Play("place Player 5 1 5");
		Assert.Equal(1, Count(Play("ui RestartGame", "run 1"), "scene 0 loaded"));
		Assert.Equal(new Vector3(0, 1, 0), ThePlayer.transform.position);
		// Main reads commands from standard input; after QuitGame the show command must print no
		// time= status.
		Console.SetIn(new StringReader("ui QuitGame\nrun 1\nshow\n"));
		Assert.DoesNotContain("time=", Capture(() => Program.Main(new string[0])));
	}

	/// <summary>
	/// Quality 2.6 must round to level 3 and be stored with sensitivity in PlayerPrefs; after a
	/// restart the sliders reload 3 and 2 instead of the defaults 0 and 1.
	/// </summary>
	[Fact]
	public void SettingsAreSavedAndRestored() {
		Start();
		Play("run 1");
		Assert.Equal((0f, 1f), (Manager.QualitySlider.value, Manager.SensitivitySlider.value));
		Play("slider Quality 2.6", "slider Sensitivity 2", "run 1");
		Assert.Equal((3, 3, 2), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("Quality"), PlayerPrefs.GetInt("Sensitivity")));
		Play("ui RestartGame", "run 2");
		Assert.Equal((3f, 2f), (Manager.QualitySlider.value, Manager.SensitivitySlider.value));
	}

	/// <summary>
	/// The button of the active control mode is made non-interactable. Outside a vehicle touch mode
	/// shows LeftJoystickArea with RightJoystick at (313,-175); once seated it shows TouchC and
	/// RightLeft and moves RightJoystick to (350,50). Tilt hides RightLeft, and leaving hides both.
	/// </summary>
	[Fact]
	public void ControlModeSetsTheButtonsAndPanels() {
		Start(android: true);
		Play("ui TouchControl", "run 1");
		Assert.True(!Of<Button>("TouchButton").interactable && Of<Button>("TiltBtn").interactable);
		Assert.True(!Active("TouchC") && Active("LeftJoystickArea"));
		Assert.Equal(new Vector3(313, -175, 0), Program.Find("RightJoystick").transform.localPosition);
		Play(Board);
		Assert.True(Active("TouchC") && Active("RightLeft") && !Active("LeftJoystickArea"));
		Assert.Equal(new Vector3(350, 50, 0), Program.Find("RightJoystick").transform.localPosition);
		Play("ui TiltControl", "run 1");
		Assert.True(Of<Button>("TouchButton").interactable && !Of<Button>("TiltBtn").interactable);
		Assert.True(Active("TouchC") && !Active("RightLeft"));
		Play("ui TouchControl", "key E", "run 2");
		Assert.False(Active("TouchC") || Active("RightLeft"));
	}

	/// <summary>
	/// The Car starts three units in front and is pushed toward -z; exactly 7 must not ragdoll
	/// while 7.01 must, and 60 more steps must always end any ragdoll.
	/// </summary>
	[Theory]
	[InlineData("7", false)]
	[InlineData("7.01", true)]
	public void ACarHittingTheBodyFasterThanSevenRagdollsIt(string speed, bool ragdolled) {
		Start();
		Play("run 1", "place Car 0 0.5 3", "push Car 0 0 -" + speed, "run 12");
		Assert.Equal(ragdolled, ThePlayer.IsRagdolled);
		Assert.Equal(ragdolled, Of<RagdollHelper>("Player").ragdolled);
		Assert.Equal(!ragdolled, Of<Animator>("Player").enabled);
		Play("run 60");
		Assert.False(ThePlayer.IsRagdolled || Of<RagdollHelper>("Player").ragdolled);
	}

	/// <summary>
	/// A click at screen centre (960,540) ragdolls the Player and sets velocity (0,0,2); it is
	/// still ragdolled at 30 steps and recovered by 60. Space ends a ragdoll once at rest, and
	/// after a fresh Start the V key starts one.
	/// </summary>
	[Fact]
	public void AClickRagdollsAndPushesForASecondAtRestSpaceEndsItAndVSetsIt() {
		Start();
		Play("run 1", "mouse 960 540", "click", "run 1");
		Assert.True(ThePlayer.IsRagdolled && Of<RagdollHelper>("Player").ragdolled);
		Assert.Equal(new Vector3(0, 0, 2), Of<Rigidbody>("Player").velocity);
		Play("run 30");
		Assert.True(Of<RagdollHelper>("Player").ragdolled);
		Play("run 30");
		Assert.False(ThePlayer.IsRagdolled || Of<RagdollHelper>("Player").ragdolled);
		Play("place Player 0 1 0", "push Player 0 0 0", "click", "run 30");
		Assert.True(ThePlayer.IsRagdolled && Of<RagdollHelper>("Player").ragdolled);
		Play("key Space", "run 1");
		Assert.False(Of<RagdollHelper>("Player").ragdolled);
		Start();
		Play("key V", "run 1");
		Assert.True(ThePlayer.IsRagdolled);
	}

	/// <summary>
	/// In Idle, BodyCollider and Hips must be on layers 10 and 8; in Grounded and after boarding,
	/// both on layer 1.
	/// </summary>
	[Fact]
	public void BodyPartLayersFollowTheAnimatorState() {
		Start();
		Play("run 1", "play Player Idle", "run 1");
		Assert.Equal((10, 8), (Program.Find("BodyCollider").layer, Program.Find("Hips").layer));
		Play("play Player Grounded", Board);
		Assert.Equal((1, 1), (Program.Find("BodyCollider").layer, Program.Find("Hips").layer));
	}

	/// <summary>
	/// Worked numbers: Mouse X 1 for six steps turns 5 degrees per step to 30, and forward speed 8
	/// at 30 degrees gives (8 sin 30, 8 cos 30) = (4, 6.928). Airborne sideways input gives only
	/// 0.08, and 90 steps bring the Walker back to ground at y near 1.
	/// </summary>
	[Fact]
	public void TheWalkerWalksJumpsLandsAndTurnsWithTheMouse() {
		Start();
		Play("axis Vertical 1", "run 2");
		Assert.Equal(8f, Of<Rigidbody>("Walker").velocity.z);
		Play("press Jump", "run 1", "axis Vertical 0", "axis Horizontal 1", "run 1");
		Assert.False(Of<PhysicsCharacter>("Walker").grounded);
		Assert.Equal(0.08f, Of<Rigidbody>("Walker").velocity.x, 3);
		Play("axis Horizontal 0", "run 90");
		Assert.True(Of<PhysicsCharacter>("Walker").grounded);
		Assert.Equal(1, Program.Find("Walker").transform.position.y, 1);
		Play("axis Mouse X 1", "run 6", "axis Mouse X 0", "axis Vertical 1", "run 2");
		Assert.Equal(30, Program.Find("Walker").transform.eulerAngles.y, 3);
		Vector3 velocity = Of<Rigidbody>("Walker").velocity;
		Assert.Equal((4f, 6.928f), ((float)Math.Round(velocity.x, 3), (float)Math.Round(velocity.z, 3)));
	}

	[Fact]
	public void ThePropsRunOnTheirOwn() {
		Start();
		Play("run 1");
		Assert.Null(Program.Find("ColliderHolder").transform.parent);
		// Within 59 steps the Windmill reaches 5 degrees, BodyCollider follows Hips, WheelFL turns
		// by the per-step rate shown, and Debris still exists; it is gone by step 99, when two
		// Bullets exist, rising to three 100 steps later.
		Play("place Player 5 1 5", "push Car 0 0 10", "run 59");
		Assert.Equal(5, Program.Find("Windmill").transform.eulerAngles.y, 2);
		Assert.Equal(Program.Find("Hips").transform.position, Program.Find("BodyCollider").transform.position);
		Assert.Equal(59 * 19.0986f % 360, Program.Find("WheelFL").transform.eulerAngles.x, 1);
		Assert.NotNull(Program.Find("Debris"));
		Play("run 40");
		Assert.Null(Program.Find("Debris"));
		Assert.Equal(2, Engine.objects.Count(o => o.name == "Bullet(Clone)"));
		Play("run 100");
		Assert.Equal(3, Engine.objects.Count(o => o.name == "Bullet(Clone)"));
	}

	/// <summary>
	/// With both held, Right wins (h = 1); releasing Right gives Left's -1, and releasing Left
	/// ramps h back by 0.1 a step, so -0.9 after one step and 0 after ten more.
	/// </summary>
	[Fact]
	public void TheButtonRampsLetRightWinAndFallBackByTenthsAFrame() {
		Start();
		Play("ui RightDown", "ui LeftDown", "ui DecelerateDown", "run 1");
		Assert.Equal((1f, -1f), (Manager.h, Manager.v));
		Play("ui RightUp", "run 1");
		Assert.Equal(-1f, Manager.h);
		Play("ui LeftUp", "run 1");
		Assert.Equal(-0.9f, Manager.h, 3);
		Play("run 10");
		Assert.Equal(0f, Manager.h);
	}

	/// <summary>
	/// The centre is (960,540), so (1500,800) is in the top-right quarter and opens free look,
	/// while (1500,400) lies below the centre and keeps CarCamera.
	/// </summary>
	[Theory]
	[InlineData(1500, 800, true)]
	[InlineData(1500, 400, false)]
	public void AndroidFreeLookNeedsFire1InTheTopRightQuarter(int x, int y, bool freeLook) {
		Start(android: true);
		Play(Board, $"mouse {x} {y}", "hold Fire1", "run 1");
		Assert.Equal(freeLook, Active("FreeLookCamera"));
		Assert.Equal(!freeLook, Active("CarCamera"));
	}
}
