// Stand-in for the Standard Assets CombineChildren script: combining child meshes only speeds up drawing, and nothing is drawn here.
using UnityEngine;

public class CombineChildren : MonoBehaviour
{
}
