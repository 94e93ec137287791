// Lays the game's scene in code, in place of the Unity scene file: every script of src/ where the game
// uses it, with the fields that the scripts read.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Aeroplane;
using UnityStandardAssets.Vehicles.Car;
using BzKovSoft.RagdollTemplate.Scripts.Charachter;
using BzKovSoft.RagdollTemplate.Scripts.Tools;

public static class Level {
	public static bool android;

	/// <summary>
	/// Objects enter Engine.objects in the order they are made here. Engine.Frame sends Awake,
	/// Start and the updates in that order, so GameManager's messages run before those of the
	/// player and the vehicles.
	/// </summary>
	public static void Build() {
		Console.WriteLine("scene 0 loaded");
		BuildInterface();
		// The ground has no Rigidbody, so Physics.Step treats its box as fixed. At y -0.5 with
		// height 1 it spans y -1 to 0, so its top face is at y 0.
		Make("Ground", 0, -0.5f, 0, null).AddComponent<Collider>().size = new Vector3(200, 1, 200);
		BuildPlayer();
		BuildCar();
		BuildPlane();
		BuildProps();
	}

	/// <summary>
	/// The coordinates are world coordinates, and the position is set before parenting, so the
	/// parent's position does not offset the child. For example, Hips at (0, 1, 0) under Player at
	/// (0, 1, 0) gets localPosition zero. The GameObject constructor adds the object to
	/// Engine.objects.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, GameObject parent, params Type[] types) {
		GameObject o = new GameObject(name, types);
		o.transform.position = new Vector3(x, y, z);
		if (parent != null)
			o.transform.parent = parent.transform;
		return o;
	}

	static GameObject Widget(string name, GameObject parent = null, params Type[] types) {
		// RectTransform goes first so that the GameObject constructor builds a RectTransform as
		// the object's transform and does not add it a second time as a component.
		return Make(name, 0, 0, 0, parent, types.Prepend(typeof(RectTransform)).ToArray());
	}

	static void BuildInterface() {
		GameManager manager = Make("GameManager", 0, 0, 0, null, typeof(GameManager)).GetComponent<GameManager>();
		manager.gameObject.tag = "GameManager";
		manager.isAndroid = android;
		manager.QualitySlider = Widget("QualitySlider", null, typeof(Slider)).GetComponent<Slider>();
		manager.SensitivitySlider = Widget("SensitivitySlider", null, typeof(Slider)).GetComponent<Slider>();
		manager.HUD = Widget("HUD");
		manager.PausedHolder = Widget("PausedHolder");
		// While PausedHolder is inactive, it and anything under it fail activeInHierarchy, so
		// frames and physics skip them.
		manager.PausedHolder.SetActive(false);
		manager.TiltBtn = Widget("TiltBtn", null, typeof(Button)).GetComponent<Button>();
		manager.TouchButton = Widget("TouchButton", null, typeof(Button)).GetComponent<Button>();
		GameObject dual = Widget("DualJoystick", null, typeof(DualJoystickTouchContoller));
		manager.TheJoystick = dual.GetComponent<DualJoystickTouchContoller>();
		// manager.LeftJoystick is the "LeftJoystickArea" widget. The object named "LeftJoystick",
		// made last and parented to DualJoystick, holds the LeftJoystick component that the
		// "stick" command sets.
		manager.LeftJoystick = Widget("LeftJoystickArea");
		manager.RightJoystick = Widget("RightJoystick");
		manager.TouchC = Widget("TouchC");
		manager.RightLeft = Widget("RightLeft");
		Widget("EnterButton").tag = "EnterButton";
		Widget("LeftJoystick", dual, typeof(LeftJoystick)).tag = "LeftJoystick";
	}

	static void BuildPlayer() {
		GameObject o = Make("Player", 0, 1, 0, null, typeof(Player), typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator),
			typeof(RagdollHelper), typeof(StairDismount), typeof(BzThirdPersonControl), typeof(BzRagdoll), typeof(BzThirdPersonRigid));
		o.tag = "Player";
		// The box is centred on the player at y 1, so it spans y 0 to 2 and rests on the ground's
		// top face. Overlaps uses strict comparisons, so touching faces do not count as
		// overlapping.
		o.GetComponent<CapsuleCollider>().size = new Vector3(1, 2, 1);
		Animator animator = o.GetComponent<Animator>();
		// Each frame Animator.Step goes to "Driving" once the bool EnterCar is true, and back to
		// "Grounded" once it is false.
		animator.state = "Grounded";
		animator.transitions.Add(("Grounded", "EnterCar", true, "Driving"));
		animator.transitions.Add(("Driving", "EnterCar", false, "Grounded"));
		GameObject hips = Make("Hips", 0, 1, 0, o, typeof(Rigidbody), typeof(Collider), typeof(RagdollManager));
		// Because Hips is kinematic, Physics.Step leaves it alone. RagdollHelper.ragdolled = true
		// clears isKinematic on child bodies like this one, but not on the Player's own Rigidbody.
		hips.GetComponent<Rigidbody>().isKinematic = true;
		hips.GetComponent<Collider>().size = Vector3.one / 2;
		// Every collider under Player shares the same top transform, so Physics.Touch never
		// reports contacts between the player's own parts.
		GameObject body = Make("BodyCollider", 0, 1, 0, Make("ColliderHolder", 0, 1, 0, o, typeof(ColliderHolder)),
			typeof(Colliders), typeof(Collider), typeof(Rigidbody));
		body.GetComponent<Colliders>().BodyPart = hips.transform;
		body.GetComponent<Collider>().size = Vector3.one / 2;
		body.GetComponent<Rigidbody>().isKinematic = true;
		Player player = o.GetComponent<Player>();
		player.Ragdoll = hips.transform;
		player.CarCamera = Make("CarCamera", 0, 1, -10, null, typeof(Camera), typeof(AutoCam));
		player.TheCamera = Make("FreeLookCamera", 0, 1, -10, null, typeof(Camera), typeof(BzFreeLookCam));
		// Both cameras carry the MainCamera tag. Camera.main returns the first active one with an
		// enabled Camera, which is CarCamera because it was made first.
		player.CarCamera.tag = player.TheCamera.tag = "MainCamera";
		player.Bomb = new GameObject("Bomb");
		// Removing Bomb from Engine.objects keeps it out of frames, physics and Find. It stays
		// reachable only through player.Bomb.
		Engine.objects.Remove(player.Bomb);
	}

	/// <summary>
	/// The root carries two boxes: a larger trigger and a solid one. Because the root has a
	/// Rigidbody, neither box counts as fixed in Physics.Step, so other bodies are not stopped by a
	/// vehicle; they only get contact messages. For Car, the trigger spans x -3 to 3 and z 2 to 10,
	/// the Seat is at y 0.5 + 0.5 + 1 = 2, the StandPos is at x 3 - 0.5 = 2.5, and the BombPoint is
	/// at z 6 - 4 = 2.
	/// </summary>
	static Car Vehicle(string name, float x, float y, float z, Vector3 trigger, Vector3 solid, Type control) {
		GameObject o = Make(name, x, y, z, null, typeof(Car), typeof(Rigidbody), control);
		o.tag = "Vehicle";
		Collider area = o.AddComponent<Collider>();
		area.size = trigger;
		area.isTrigger = true;
		o.AddComponent<Collider>().size = solid;
		Car car = o.GetComponent<Car>();
		car.Seat = Make(name + "Seat", x, y + solid.y / 2 + 1, z, o).transform;
		car.StandPos = Make(name + "StandPos", x + trigger.x / 2 - 0.5f, 1, z, o).transform;
		car.BombPoint = Make(name + "BombPoint", x, 0.5f, z - trigger.z / 2, o).transform;
		return car;
	}

	static void BuildCar() {
		Car car = Vehicle("Car", 0, 0.5f, 6, new Vector3(6, 3, 8), new Vector3(2, 1, 3), typeof(CarUserControl));
		Wheelcar wheels = car.gameObject.AddComponent<Wheelcar>();
		(Transform, WheelCollider) Wheel(string corner, float x, float z) {
			WheelCollider collider = Make("WheelCollider" + corner, x, 0.5f, z, car.gameObject, typeof(WheelCollider)).GetComponent<WheelCollider>();
			collider.size = new Vector3(0.2f, 1, 1);
			return (Make("Wheel" + corner, x, 0.5f, z, car.gameObject).transform, collider);
		}
		(wheels.flWheel, wheels.flWheelCollider) = Wheel("FL", -1.1f, 7);
		(wheels.frWheel, wheels.frWheelCollider) = Wheel("FR", 1.1f, 7);
		(wheels.rlWheel, wheels.rlWheelCollider) = Wheel("RL", -1.1f, 5);
		(wheels.rrWheel, wheels.rrWheelCollider) = Wheel("RR", 1.1f, 5);
	}

	static void BuildPlane() {
		Car plane = Vehicle("Plane", 30, 1, 0, new Vector3(8, 4, 8), new Vector3(4, 2, 4), typeof(AeroplaneUserControl2Axis));
		// With mass 1000, a ForceMode.Force push changes velocity by force × deltaTime / 1000.
		plane.GetComponent<Rigidbody>().mass = 1000;
	}

	static void BuildProps() {
		GameObject walker = Make("Walker", -30, 1, 0, null, typeof(PhysicsCharacter), typeof(Rigidbody), typeof(Collider));
		walker.GetComponent<Collider>().size = new Vector3(1, 2, 1);
		GameObject bullet = new GameObject("Bullet", typeof(Rigidbody), typeof(Collider));
		// Bullet is removed from Engine.objects and kept only as the Shooter's Rigidbody
		// reference.
		Engine.objects.Remove(bullet);
		bullet.GetComponent<Rigidbody>().mass = 0.1f;
		bullet.GetComponent<Collider>().size = Vector3.one / 10;
		GameObject turret = Make("Turret", 0, 5, -40, null, typeof(Shooter));
		// Under this stub's rotation, a 180° turn about y makes the turret's forward (0, 0, -1).
		turret.transform.rotation = Quaternion.Euler(0, 180, 0);
		turret.GetComponent<Shooter>().bullet = bullet.GetComponent<Rigidbody>();
		Make("Windmill", 0, 10, 50, null, typeof(Rotate)).GetComponent<Rotate>().Rot = Vector3.up;
		Make("Debris", 10, 1, -10, null, typeof(suicide));
		Make("NewRag", -10, 1, -10, null, typeof(NewRag));
	}
}
