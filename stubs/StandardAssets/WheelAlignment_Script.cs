// Stand-in for the third-party wheel alignment script: holds the wheel's spin rate and hub-cap height for the wheel mesh (nothing is drawn).
using UnityEngine;

public class WheelAlignment_Script : MonoBehaviour
{
    public float theRPM;
    public float capYPos;
}
