// Stand-in for Unity's standard assets: the car and aeroplane user controls and the AutoCam rig. Plain:
// they hold what src/ feeds them; no vehicle physics or camera motion.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
}

namespace UnityStandardAssets.Cross_Platform_Input.Inputs {
}

namespace UnityStandardAssets.Vehicles.Car {
	public class CarUserControl : MonoBehaviour {
		public bool inCar;
		public float h, v;
	}
}

namespace UnityStandardAssets.Vehicles.Aeroplane {
	public class AeroplaneUserControl2Axis : MonoBehaviour {
		public bool InCar, airBrakes;
		public float throttle, roll, pitch;
	}
}

namespace UnityStandardAssets.Cameras {
	public class AutoCam : MonoBehaviour {
		public float m_MoveSpeed = 3;
		public Transform Target { get; private set; }

		public void SetTarget(Transform newTransform) { Target = newTransform; }
	}
}
