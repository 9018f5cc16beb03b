/*
 * Flame weapon effect: FlameScript moves the particles of a networked emitter each LateUpdate so
 * they form a forward jet that rises and scatters as they age. When its owner stops firing,
 * reloads, is EMP-disabled or dies, it sends a Photon RPC to all clients to stop emitting. That
 * RPC broadcasts setEnable(false) to this object and its children, which the light, local emitter,
 * sparks and sound components use to fade or stop. The object is destroyed once its particles are
 * gone. FlameScript also stores owner name, level and team.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class FlameCoreScript : MonoBehaviour {
}

[System.Serializable]
public class FlameLightScript : MonoBehaviour {
    /// <summary>
    /// Cleared by setEnable, which stopemitting reaches through BroadcastMessage.
    /// </summary>
    private bool lightenabled = true;

    public void setEnable(bool t) {
        lightenabled = t;
    }

    public void Update() {
        
        if(lightenabled) {
            light.intensity = Mathf.Clamp01(light.intensity + 10 * Time.deltaTime);
            int integer = (int)(Time.time * 4);
            // Adds a flicker after the clamp, so intensity can briefly exceed 1; at Time.time 2.3
            // the offset into the quarter second is 0.05 and adds 0.05, at 2.45 it is 0.2 and adds
            // 0.5-0.2=0.3.
            if(Time.time - (integer/4f) < 0.125f) {
                light.intensity += (Time.time - (integer/4f)) * 1;
            } else {
                light.intensity += (0.5f-(Time.time - (integer/4f))) * 1;
            }
        } else {
            // At 10 per second, full intensity reaches zero in 0.1 seconds.
            light.intensity = Mathf.Clamp01(light.intensity - 10 * Time.deltaTime);
        }
    }
}

[System.Serializable]
public class FlameLocalScript : MonoBehaviour {
    private bool penabled = true;

    public void setEnable(bool t) {
        penabled = t;
    }

    public void Update() {
        // Emission is switched only on change; on stop, particles move to world space so those
        // already emitted stay put as the object moves.
        if(penabled && !particleEmitter.emit) {
            particleEmitter.emit = true;
            particleEmitter.useWorldSpace = false;
        }

        if(!penabled && particleEmitter.emit) {
            particleEmitter.emit = false;
            particleEmitter.useWorldSpace = true;
        }
    }
}

[System.Serializable]
public class FlameScript : Photon.MonoBehaviour {
    public float sizeGrowAtFirst = 3.5f;
    public void Start() {
        isActive = true;
        // Only instantiated copies, whose names contain "Clone", start emitting here.
        if(gameObject.name.Contains("Clone")) {
            particleEmitter.emit = true;
        }
    }
    public float scatterVelocity = 50;
    public float flyUpVelocity = 8;
    private bool isPrefab = true;
    /// <summary>
    /// Cleared by stopemitting; afterwards Update keeps emission off and LateUpdate skips jet
    /// shaping.
    /// </summary>
    private bool isActive = true;
    public HealthBar hbar;
    public FireGun fgun;
    public ChatScript cscript;
    public AuthGameObject authobj;
    public PlayerCar_Script pscript;

    public void Update() {
        // Only the owner sends the stop; the emit check keeps it from repeating once the stop has
        // taken effect.
        if(!Input.GetButton("Fire1") || PlayerCar_Script.empdisable) { //if not firing
            if(photonView.isMine && particleEmitter.emit) {
                photonView.RPC("stopemitting",PhotonTargets.All);
            }
        }
        
        // Stops the flame when it is the primary weapon and a rocket reload is under way; the next
        // check does the same for the secondary weapon and a laser reload.
        if(photonView.isMine && ChatScript.primaryweapon == "flamethrower" && FireGun.guntype == "rocket" && FireGun.rocketreload && particleEmitter.emit) {
            photonView.RPC("stopemitting",PhotonTargets.All);
            
        }

        if(photonView.isMine && ChatScript.secondaryweapon == "flamethrower" && FireGun.guntype == "laser" && FireGun.laserreload && particleEmitter.emit) {
            photonView.RPC("stopemitting",PhotonTargets.All);
            
        }

        if(photonView.isMine && HealthBar.isdead && particleEmitter.emit) {
            photonView.RPC("stopemitting",PhotonTargets.All);    
        }

        // Applies on every client, not just the owner, after a stop.
        if(!isActive) {
            particleEmitter.emit = false;
        }
    }

    [RPC]
    public IEnumerator stopemitting() {
        isActive = false;
        particleEmitter.emit = false;
        // The static firing flag belongs to the local player, so only the owner clears it.
        if(photonView.isMine) { FireGun.isfiringflame = false; }
        gameObject.BroadcastMessage("setEnable",false);
        while(particleEmitter.particles.Length > 0) {yield return null;}
        if (this != null) { 
            Destroy(gameObject);
        }
    }
    
    public void LateUpdate() {
        // Works on a copy of the particle array; all changes are written back to the emitter at
        // the end of this method.
        Particle[] localParticles = particleEmitter.particles;
        
        // Go through all the particles
        int b = 0;
        for (; b < localParticles.Length; b++)
        {
            float randomFactor = 0.9f;
            // Have the Particles fly up into the air as they age
            if (localParticles[b].energy <= randomFactor)
            {
                float oldY = localParticles[b].position.y;
                // Rise speed grows as energy drops below 0.9: at energy 0.5 it is
                // 8*sqrt(0.4/0.9)≈5.3 units per second.
                float newY = oldY + flyUpVelocity * Mathf.Sqrt((randomFactor-localParticles[b].energy)/randomFactor) * Time.deltaTime;
                Vector3 newPostion = localParticles[b].position;
                newPostion.y = newY;
                localParticles[b].position = newPostion;
            }
            
            // Have the Particles scatter a bit when they appear, so they don't appear as a perfectly spherical ball
            randomFactor = 1.5f;
            // Particles with energy at most 1.5 and speed at most 10 get random per-axis jitter of
            // up to (1.5-energy)*50 per second, e.g. ±25 at energy 1.0.
            if (localParticles[b].energy <= randomFactor)
            if (localParticles[b].velocity.magnitude <= 10)
            {
                Vector3 scatteredVelocity = localParticles[b].velocity;
                scatteredVelocity.x += Time.deltaTime * UnityEngine.Random.Range((randomFactor-localParticles[b].energy) * -scatterVelocity, (randomFactor-localParticles[b].energy) * scatterVelocity);
                scatteredVelocity.y += Time.deltaTime * UnityEngine.Random.Range((randomFactor-localParticles[b].energy) * -scatterVelocity, (randomFactor-localParticles[b].energy) * scatterVelocity);
                scatteredVelocity.z += Time.deltaTime * UnityEngine.Random.Range((randomFactor-localParticles[b].energy) * -scatterVelocity, (randomFactor-localParticles[b].energy) * scatterVelocity);
                localParticles[b].velocity = scatteredVelocity;
            }
        }
        
        if(isActive && particleEmitter.emit) {
            int b2 = 0;
                for (; b2 < localParticles.Length; b2++)
                {
                    float ageOffset2 = 0.6f;
                    // Shapes only particles whose energy is within 0.6 of maxEnergy.
                    if (localParticles[b2].energy >= (particleEmitter.maxEnergy-ageOffset2) )
                    {
                        // fadeValue is (gap/0.6) squared, where gap is maxEnergy minus energy: a
                        // gap of 0.3 gives 0.5, squared to 0.25.
                        float fadeValue = Mathf.Clamp((particleEmitter.maxEnergy-localParticles[b2].energy)/(ageOffset2),0,1);
                        fadeValue *= fadeValue;
                        
                        float flameRange = UnityEngine.Random.Range((1-((particleEmitter.maxEnergy-localParticles[b2].energy)/4)), // for range
                                                                        (1+((particleEmitter.maxEnergy-localParticles[b2].energy)/4)));// for range
                        // The target lies ahead of the emitter at 2.5*flameRange*(gap/0.6):
                        // 1.25*flameRange for gap 0.3, with flameRange between 0.925 and 1.075.
                        Vector3 forwardTarget = (transform.position + (transform.forward * 2.5f * flameRange * ((particleEmitter.maxEnergy-localParticles[b2].energy)/ageOffset2)));
                        
                        // Velocity is reset to 40 forward, then each axis gets random jitter up to
                        // ±gap/0.6.
                        localParticles[b2].velocity = transform.forward * 40;
                        Vector3 curvedVelocity = localParticles[b2].velocity;
                        curvedVelocity.x += UnityEngine.Random.Range(
                            -((particleEmitter.maxEnergy-localParticles[b2].energy) / (ageOffset2)), // factor the age of everything into the velocity, so formations will be curvy (constantly changing velocity)
                             (particleEmitter.maxEnergy-localParticles[b2].energy) / (ageOffset2));
                        curvedVelocity.y += UnityEngine.Random.Range(
                            -((particleEmitter.maxEnergy-localParticles[b2].energy) / (ageOffset2)), // factor the age of everything into the velocity, so formations will be curvy (constantly changing velocity)
                             (particleEmitter.maxEnergy-localParticles[b2].energy) / (ageOffset2));
                        curvedVelocity.z += UnityEngine.Random.Range(
                            -((particleEmitter.maxEnergy-localParticles[b2].energy) / (ageOffset2)), // factor the age of everything into the velocity, so formations will be curvy (constantly changing velocity)
                             (particleEmitter.maxEnergy-localParticles[b2].energy) / (ageOffset2));
                        localParticles[b2].velocity = curvedVelocity;
                        
                        if(localParticles[b2].size < 0.2f) {
                            // With fadeValue 0.25 the particle sits 25% at its own position and
                            // 75% at the target; at gap 0.6 fadeValue reaches 1 and it moves
                            // freely. Particles of size 0.2 or more aim size/4 lower.
                            localParticles[b2].position = localParticles[b2].position * fadeValue + (forwardTarget) * (1-fadeValue); // also, curve position.
                        } else {
                            localParticles[b2].position = localParticles[b2].position * fadeValue + (forwardTarget+new Vector3(0,-localParticles[b2].size/4,0)) * (1-fadeValue); // also, curve position.
                        }
                        
                        // Keeps particles from dropping below y=0.
                        float overthrustTheGround = Mathf.Clamp(localParticles[b2].position.y, 0, 10000);
                        Vector3 overthrustedHeight = localParticles[b2].position;
                        overthrustedHeight.y = overthrustTheGround;
                        localParticles[b2].position = overthrustedHeight;
                    }
                }
                
            
            // Makes about half as many random picks as there are particles; picks can repeat, and
            // the clamp keeps the index inside the array when there are very few particles.
            for(int ii = 0;ii < localParticles.Length/2f;ii++) {
                int randomn = Mathf.Clamp(UnityEngine.Random.Range(1,localParticles.Length-1),0,localParticles.Length-1);
                float ageOffset = 0.04f;
                float ageOffset1 = 0.25f;
                // Particles with a gap between 0.04 and 0.25 grow by sizeGrowAtFirst per second
                // and sink 1 unit per second.
                if (localParticles[randomn].energy >= (particleEmitter.maxEnergy-ageOffset1) && localParticles[randomn].energy <= (particleEmitter.maxEnergy-ageOffset) ) 
                {
                    localParticles[randomn].size += (sizeGrowAtFirst * Time.deltaTime);
                    Vector3 newPos = localParticles[randomn].position;
                    newPos.y = (localParticles[randomn].position.y-1.0f * Time.deltaTime);
                    localParticles[randomn].position = newPos;
                }
            }
        }
            // Apply the particle changes to the Particle Emitter
        particleEmitter.particles = localParticles;
    }
    public string returnUser() {
        return theuser;
    }

    public int returnLevel() {
        return level;
    }

    public string returnTeam() {
        return team;
    }
    public void setUsername(string user) {
        theuser = user;
    }

    public void setlevel(int l) {
        level = l;
    }

    public void setteam(string t) {
        // Team is stored only in team games; in free-for-all, Deathmatch, Freeplay or Survival the
        // previous value, initially "", is kept.
        if(!AuthGameObject.ff && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Survival") {
            team = t;
        }
    }
    private string theuser;
    private int level;
    private string team = "";
    public GameObject groundFlame;
    public float dM = 1;

    public void setIsPrefab(bool value) {
        isPrefab = value;
    }
}

[System.Serializable]
public class FlameSparksScript : MonoBehaviour {
    private bool penabled = true;

    public void setEnable(bool t) {
        penabled = t;
    }

    public void Update() {
        // Same as FlameLocalScript but toggles emission alone, leaving the simulation space
        // unchanged.
        if(penabled && !particleEmitter.emit) {
            particleEmitter.emit = true;
        }

        if(!penabled && particleEmitter.emit) {
            particleEmitter.emit = false;
        }
    }
}

[System.Serializable]
public class FlameThrowerSoundScript : MonoBehaviour {
    private bool audenabled = true;

    public void setEnable(bool t) {
        audenabled = t;
    }

    public void Update() {
        if(audenabled) {
            // Fades in at 5 per second, about 0.2 seconds to full volume, and out at 1 per second,
            // about a full second.
            audio.volume = Mathf.Clamp01(audio.volume + 5 * Time.deltaTime);
        } else {
            audio.volume = Mathf.Clamp01(audio.volume - 1 * Time.deltaTime);
        }
    }
}
