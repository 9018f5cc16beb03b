/*
 * Animates one tank tread. FixedUpdate scrolls the tread texture by the tank's speed and
 * direction. LateUpdate raycasts down from this object's WheelCollider to set the tread's height,
 * tilt it to the ground normal and spawn dust, then restores x and z from the local position saved
 * in Start.
 */
using UnityEngine;

[System.Serializable]
public class TreadController : MonoBehaviour {

	public GameObject cortread;
	private Vector3 origpos;

	public GameObject dustprefab;

	public Rigidbody maintank;

	public Renderer realmesh;

	public Collider realmeshcol;

	public Collider terrain;
	
	public TankController tcontroller;
	
	private Vector2 offset = new Vector2(0f, 0f);	
	
	void Start () {

		origpos = cortread.transform.localPosition;//store the original position of the tread

		Physics.IgnoreCollision(realmeshcol.transform.collider, terrain.collider); // keep the tread mesh from colliding with the terrain

	}

	void FixedUpdate() {



		// The sign of the local forward speed picks the scroll direction: at speed 4 and a 0.02 s
		// step, offset.y falls 0.04 when moving forward and rises 0.04 in reverse.
		if(transform.InverseTransformDirection(maintank.velocity).z > 0) {
			offset.y = offset.y + Time.deltaTime * -(maintank.velocity.magnitude * .5f);
		} else {
			offset.y = offset.y - Time.deltaTime * -(maintank.velocity.magnitude * .5f);
		}
		
		// The renderer needs at least two materials, and the main and bump textures share one
		// offset so they scroll together.
		Material[] newmaterials = realmesh.materials;
		newmaterials[1].SetTextureOffset("_MainTex", offset);
		newmaterials[1].SetTextureOffset("_BumpMap", offset);
		
	}
	
	void LateUpdate () {
		
		bool cwf = true;
		
		Vector3 dir = (transform.TransformDirection(-Vector3.up));
		
		RaycastHit hit;
		
		WheelCollider wheel = transform.GetComponent<WheelCollider>();
		
		Quaternion q;
		
		Vector3 origin = (wheel.transform.TransformPoint(wheel.center));
		// The ray reaches the ground only within suspension travel plus radius, and on a miss the
		// tread eases back to zero local rotation.
		if(Physics.Raycast(origin,dir, out hit, wheel.suspensionDistance + wheel.radius)) {
		
		Vector3 treadpos = cortread.transform.position;
		// With the ground at y 1 and a radius of 0.5, the tread sits at 1.25.
		treadpos.y = hit.point.y + wheel.radius - .25f;
		cortread.transform.position = treadpos;
		
		Vector3 perpend = cortread.transform.forward;
		// Removes the normal component of the tread's forward so LookRotation gets a forward lying
		// in the ground plane, with the normal as up.
		Vector3 ortho = perpend - Vector3.Dot(perpend, hit.normal) * hit.normal;
		q = Quaternion.LookRotation(ortho,hit.normal);
		
		// Dust spawns each frame at 10 units per second or more, or while TankController.pivoting
		// is true.
		if (maintank.velocity.magnitude >= 10) { 
			Instantiate(dustprefab, hit.point, transform.rotation); 
		
		}else{
		
		if (TankController.pivoting == cwf) {
		
			Instantiate(dustprefab, hit.point, transform.rotation);
		
		}
		}	
		
		cortread.transform.rotation = Quaternion.Slerp(cortread.transform.rotation, q, Time.deltaTime*3.5f);
		Debug.DrawLine(origin, hit.point, Color.red);	
		
		
		}else{
				
		q = Quaternion.Euler(0, 0, 0);
		cortread.transform.localRotation = Quaternion.Slerp(cortread.transform.localRotation, q, Time.deltaTime*3.5f);
		
		
		
		}

			Vector3 localpos = cortread.transform.localPosition;
			localpos.x = origpos.x;//reset the tread back to the correct position for animation purposes.
			cortread.transform.localPosition = localpos;
		
			localpos = cortread.transform.localPosition;
			localpos.z = origpos.z;//reset the tread back to the correct position for animation purposes.
			cortread.transform.localPosition = localpos;
			
			Quaternion localrot = cortread.transform.localRotation;
			localrot.z = 0;//reset the tread back to the correct position for animation purposes.
			cortread.transform.localRotation = localrot;
			
			localrot = cortread.transform.localRotation;
			localrot.y = 0;
			cortread.transform.localRotation = localrot;
			
			
	}

}
