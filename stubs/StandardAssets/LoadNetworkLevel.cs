// Stand-in for the network level-loading script of Unity's networking examples: the code holds it only as a field type.
using UnityEngine;

public class LoadNetworkLevel : MonoBehaviour
{
}
