// Stand-ins for the outside assets that the scripts reach by name (not those assets): the player's
// walker, the camera effects and the sky. Each holds only what the scripts read and set.
using UnityEngine;

// The first-person walker on the Player: its speeds.
public class FPSRigidBodyWalker : MonoBehaviour
{
	public float walkSpeed = 4;
	public float runSpeed = 8;
	public float speed = 4;
}

// Camera effects: the scripts only switch them on and off.
public class Grayscale : MonoBehaviour { }
public class SunShafts : MonoBehaviour { }
public class MotionBlur : MonoBehaviour { }
public class SepiaTone : MonoBehaviour { }
public class BlurEffect : MonoBehaviour { }

// The sky: its time of day and the light of its sun and moon.
public class Sky : MonoBehaviour
{
	public class CycleParameters
	{
		public float TimeOfDay = 12;
	}

	public class LightParameters
	{
		public float LightIntensity = 1;
	}

	public CycleParameters Cycle = new CycleParameters();
	public LightParameters Sun = new LightParameters();
	public LightParameters Moon = new LightParameters();
}
