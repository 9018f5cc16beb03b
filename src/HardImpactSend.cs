/*
 * Relays hit, impact and state messages from this object to maincollider through SendMessage.
 * Weapon-hit methods forward the damage message only on the instance that owns the photonView or
 * is run by the AI. Every other client sends just "flash", so damage is applied once while all
 * players see the hit. OnCollisionEnter uses the same ownership rule for hard impacts, but spawns
 * crash audio on every client.
 */
using UnityEngine;

[System.Serializable]
public class HardImpactSend : Photon.MonoBehaviour {
 public GameObject maincollider;
 public GameObject crashaudio;
 public AIManager aimanager;

public virtual void externaldrop (){
maincollider.SendMessage("externaldrop");
}

public virtual void bulletHit (string u){

// This ownership gate is shared by every weapon-hit method below, and u is passed through
// unchanged.
if (photonView.isMine || aimanager.isAI){
maincollider.SendMessage("bulletHit",u);
}
else {
maincollider.SendMessage("flash");
}

}

public virtual void OnCollisionEnter (Collision collision) {
  if (photonView.isMine || aimanager.isAI){
     // Rocket, laser, grenade and casing collisions never count as crash damage here.
     if (collision.gameObject.name != "RocketPrefab(Clone)" && 
         collision.gameObject.name != "LaserPrefab(Clone)" &&    
         collision.gameObject.name != "LowPolyCasingPrefab(Clone)" && collision.gameObject.name != "GrenadePrefab(Clone)"){

        if (collision.relativeVelocity.magnitude >= 60){
        maincollider.SendMessage("hardimpact",collision.relativeVelocity.magnitude);
        } 
     }
  }


  // This runs on every client regardless of ownership, so all players hear the crash; only casings
  // are skipped.
  if (collision.relativeVelocity.magnitude >= 60 && collision.gameObject.name != "LowPolyCasingPrefab(Clone)"){
    if (collision.contacts.Length > 0){
    ContactPoint contact = collision.contacts[0];
    Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
    Vector3 pos = contact.point;
  
    GameObject ob1 = Instantiate(crashaudio, pos, rot) as GameObject;

    // Volume scales linearly with impact speed: 60 gives 0.4, 120 gives 0.8, and faster hits give
    // more.
    ob1.transform.audio.volume = collision.relativeVelocity.magnitude/120 * 0.8F;

    // Pitch is speed/250 capped at 0.4, so 60 gives 0.24 and any speed of 100 or more gives 0.4.
    float pitch = collision.relativeVelocity.magnitude/250;

      if (pitch > 0.4f){
      pitch = 0.4f;
      }
    ob1.transform.audio.pitch = pitch;
    }

  }

}

public virtual void outofbounds (){
// Skips both the ownership gate and the speed threshold, sending a fixed impact value.
maincollider.SendMessage("hardimpact",6025);
}

public virtual void resethealth (){
maincollider.SendMessage("resethealth");
}

public virtual void missileHit (string u){
if (photonView.isMine || aimanager.isAI){
maincollider.SendMessage("missileHit", u);
}
else {
maincollider.SendMessage("flash");
}
}


public virtual void laserCannonHit (string u){
if (photonView.isMine || aimanager.isAI){
maincollider.SendMessage("laserCannonHit", u);
}
else {
maincollider.SendMessage("flash");
}
}

public virtual void grenadeHit (string u){
if (photonView.isMine || aimanager.isAI){
maincollider.SendMessage("grenadeHit", u);
}
else {
maincollider.SendMessage("flash");
}
}

public virtual void empgrenadeHit (string u){
if (photonView.isMine || aimanager.isAI){
maincollider.SendMessage("empgrenadeHit", u);
}
else {
maincollider.SendMessage("flash");
}
}

public virtual void bladeHitLarge (string u){
if (photonView.isMine || aimanager.isAI){
maincollider.SendMessage("bladeHitLarge", u);
}
else {
maincollider.SendMessage("flash");
}
}

public virtual void bladeHit (string u){
if (photonView.isMine || aimanager.isAI){
maincollider.SendMessage("bladeHit", u);
}
else {
maincollider.SendMessage("flash");
}
}

public virtual void shotgunBulletHit (string u){
if (photonView.isMine || aimanager.isAI){
maincollider.SendMessage("shotgunBulletHit",u);
}
else {
maincollider.SendMessage("flash");
}
}

public virtual void railBulletHit (string u){
if (photonView.isMine || aimanager.isAI){
maincollider.SendMessage("railBulletHit",u);
}
else {
maincollider.SendMessage("flash");
}
}

public virtual void rockethit (string u){
if (photonView.isMine || aimanager.isAI){
maincollider.SendMessage("rockethit",u);
}
else {
maincollider.SendMessage("flash");
}
}


public virtual void laserhit (string u){
if (photonView.isMine || aimanager.isAI){
maincollider.SendMessage("laserhit",u);
}
else {
maincollider.SendMessage("flash");
}
}

public virtual void forceSetHealth (float h){
maincollider.SendMessage("forcehealth",h);
}

public virtual void forceCloak (bool s){
if (s == true){
 maincollider.SendMessage("Cloak");
}
else {
 maincollider.SendMessage("cloakkill");
}
}

}
