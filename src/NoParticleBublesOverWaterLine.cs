/*
 * Each frame, removes particles at or above height 11.5 by collecting the indices of those below
 * it and writing back a shorter particle array.
 */
using System;
using UnityEngine;

[Serializable]
public class NoParticleBublesOverWaterLine : MonoBehaviour
{
    public virtual void Update()
    {
        Particle[] particle = particleEmitter.particles;
        int[] array1 = new int[particle.Length];

        int num = 0;
        for (int index = 0; index < particleEmitter.particleCount; index++)
        {
            // E.g. particles at y 10, 12 and 11.5 leave only the first, so num ends at 1.
            if (!(particle[index].position.y >= 11.5f))
            {
                array1[num++] = index;
            }
        }

        Particle[] particleArray = new Particle[num];
        for (int index = 0; index < num; index++)
        {
            particleArray[index] = particle[array1[index]];
        }

        particleEmitter.particles = particleArray;
    }

    public virtual void Main() {}
}
