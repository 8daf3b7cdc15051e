// Stand-in for the EasyTouch plug-in: the on-screen joystick, reduced to whether it takes input.
using UnityEngine;

public class EasyJoystick : MonoBehaviour { public bool enable = true; }
