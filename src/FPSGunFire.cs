using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class FPSGunFire : Photon.MonoBehaviour
{

	public LayerMask layermask;
	public Transform casingspawn;
	public GameObject bullet;
	public GameObject minigunflash;
	public GameObject bulletcasing;
	public Transform firePoint;
	private AuthGameObject authobj;
	private SpawningScript spawnsrc;
	public FPSGunFire ()
	{
		fireCounter = 0.15f;
	}

	public GunAndCameraBob camBob;
	private float fireCounter;
	private EndofRound eor;
	private PauseObject pobj;
	private ChatScript cscript;

	public bool firing;

	public Transform alternateFlashLocation;
	public Transform alternateCasingLocation;

	private ProjectileReferenceManager projMan;

	private ConduitInputReciever cInput;

	public virtual void Awake ()
	{
		// firegun depends on projMan, so a root object named ProjectileMan must exist at Awake.
		projMan = GameObject.Find ("/ProjectileMan").GetComponent (typeof(ProjectileReferenceManager)) as ProjectileReferenceManager;

	}

	public virtual void Update()
	{
		if (photonView.isMine) {
			if (PauseObject.pubalpha == 0 && EndofRound.alphastat == 0) {

				// A fresh press resets the countdown so the first shot fires on that frame, not
				// after the 0.15s wait.
				if (Input.GetButtonDown ("Fire1"))
					fireCounter = 0;

				if (Input.GetButton ("Fire1") || RuntimeServices.ToBool (ConduitInputReciever.ht ["tPadState"])) {
					// The fire state is only sent when it changes, not every frame the button is
					// held.
					if (!firing) {

						firing = true;
						((PhotonView) gameObject.GetComponent (typeof(PhotonView))).RPC ("setFireState", PhotonTargets.Others, new object[]{ true });
					}

					// With rapid fire the countdown runs twice as fast: a shot every 0.15s
					// normally, about every 0.075s with rapid fire.
					if (!(fireCounter <= 0))

						fireCounter -= (Time.deltaTime * (!ChatScript.hasrapidfire ? 1f : 2f));

					else {

						fireCounter = 0.15f;

						camBob.bulletFire = true;

						Ray ray = Camera.main.ScreenPointToRay (new Vector2 (Screen.width / 2, Screen.height / 2));

						RaycastHit rayinfo = new RaycastHit ();
						// If the ray hits nothing in the layer mask, no shot is sent, but the
						// countdown has already been reset.
						if (Physics.Raycast (ray, out rayinfo, float.PositiveInfinity, layermask)) {
							Vector3 inaccuracy = new Vector3 (UnityEngine.Random.Range (-2f, 2f), UnityEngine.Random.Range (-2f, 2f), UnityEngine.Random.Range (-2f, 2f));
							// Spread grows with distance: at 25 units the factor is 0.5 (up to ±1
							// per axis), and from 60 units on it stays at 1.2 (up to ±2.4).
							inaccuracy *= Mathf.Min (1.2f, rayinfo.distance / 50);
							Vector3 direction = (rayinfo.point + inaccuracy) - transform.position;
							// The RPC goes to All, so the shooter also spawns through firegun. The
							// damage multiplier is 1, or 0.5 with rapid fire.
							Quaternion rotation = Quaternion.LookRotation (direction);

							((PhotonView) gameObject.GetComponent (typeof(PhotonView))).RPC ("firegun", PhotonTargets.All, new object[]{ AuthGameObject.username, UnityEngine.Random.Range (-999999999, 999999999), 1, SpawningScript.team2, rotation, !ChatScript.hasrapidfire ? 1f : .5f });
						}



					}


				} else {
					if (firing) {

						firing = false;
						((PhotonView) gameObject.GetComponent (typeof(PhotonView))).RPC ("setFireState", PhotonTargets.Others, new object[]{ false });
					}
				}

			}

		}
	}

	[UnityEngine.RPC] public virtual void setFireState ( bool  b){
	
		firing = b;
	}
	
	//The actual projectile is instantiated across the network- shooter calls out all players to spawn the projectile on their level too.  
		[UnityEngine.RPC] public virtual void  firegun ( string  user ,  int  id, int level ,  string  team ,  Quaternion  rot ,  float  dM )
	{
				// This runs on every client. isMine picks the local casing and flash points; other
				// clients use the alternate locations.
				GameObject gun = UnityEngine.Object.Instantiate(bullet, transform.position, rot) as GameObject;

				//Adds a small bullet casing to clone the effect the gun has of firing a bullet casing along with a bullet
				GameObject casing = UnityEngine.Object.Instantiate(bulletcasing, photonView.isMine ? casingspawn.position : alternateCasingLocation.position, photonView.isMine ?  casingspawn.rotation : alternateCasingLocation.rotation) as GameObject;

				//Creates a temporary visual flash of the end of the gun to visually represent the bullet being fired locally and across the network
				GameObject tempflash = UnityEngine.Object.Instantiate(minigunflash, photonView.isMine ? transform.position : alternateFlashLocation.position, photonView.isMine ? transform.rotation : alternateFlashLocation.rotation) as GameObject;
				// The flash is parented so it follows the gun while it lasts.
				tempflash.transform.parent = transform;

				//Applys force to bullet casing to flip it to the right
				casing.rigidbody.AddRelativeForce(new Vector3( UnityEngine.Random.Range( 240, 285 ), UnityEngine.Random.Range( 85, 105 ), 0));

				transform.audio.PlayOneShot(transform.audio.clip);

				//Sets the bullet projectiles owner variables to allow for tracking upon a successful hit to award experience points
				gun.gameObject.SendMessage("setOwner", user );
				gun.gameObject.SendMessage("setlevel", level );
				gun.gameObject.SendMessage("setteam", team );
				
				//Set the ID of the gun projectile
				gun.gameObject.SendMessage("setID", id );

				// The id comes in the RPC, so every client registers the projectile under the same
				// id.
				projMan.AllocateNewId(gun, id);


				//Incorporates the used damage multiplier into the projectile information
				((LowPolyBulletExplode)gun.gameObject.GetComponent(typeof(LowPolyBulletExplode))).firedFromObject = transform.root.gameObject;
				((LowPolyBulletExplode)gun.gameObject.GetComponent(typeof(LowPolyBulletExplode))).projMan = projMan;
				((LowPolyBulletExplode)gun.gameObject.GetComponent(typeof(LowPolyBulletExplode))).dM = dM;

				//Ignores the player's local collision if it exists
				if (transform.root.collider)
					Physics.IgnoreCollision(casing.gameObject.collider, transform.root.collider);

	}



}
