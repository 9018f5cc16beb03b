// Stand-in for the soldier animation script of Unity's FPS tutorial assets: holds whether the jetpack flame emits (nothing is drawn).
using UnityEngine;

public class soldierAnimation : MonoBehaviour
{
    public bool emitParticles;
}
