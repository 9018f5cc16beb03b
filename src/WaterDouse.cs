/*
 * Stops both particle emitters when a killsmoke message arrives, such as one from WaterDeath.
 */
using System;
using UnityEngine;

[Serializable]
public class WaterDouse : MonoBehaviour
{
    public ParticleEmitter part1;
    public ParticleEmitter part2;
    public virtual void killsmoke()
    {
        this.part1.emit = false;
        this.part2.emit = false;
    }
}
