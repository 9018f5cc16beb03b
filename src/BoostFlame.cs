using UnityEngine;

/// <summary>
/// The flame at one wheel while the car boosts: FireGun's startBoost and stopBoost send startFlame and
/// stopFlame to each of its wheels.
/// </summary>
[System.Serializable]
public class BoostFlame : MonoBehaviour
{
    public ParticleEmitter flame;

    public virtual void startFlame() { flame.emit = true; }

    public virtual void stopFlame() { flame.emit = false; }
}
