using UnityEngine;

[System.Serializable]
public class TurretController : MonoBehaviour {

	public Transform turret;
	public Transform barrel;
	
	public GameObject laserprefab;
	public Transform laserspawn;
	public GameObject laseraud;
	
	public Collider col1;
	public Collider col2;
	public Collider col3;
	public Collider col4;
	
	void Update() {
		
		if(Input.GetButtonDown("Fire1")) {
			GameObject laser = (GameObject)Instantiate(laserprefab, laserspawn.position, laserspawn.rotation);
			// Each of the four colliders must be assigned, or the laser would hit the tank that
			// fired it.
			Physics.IgnoreCollision(laser.collider, col1);//'hackish' way to ignore the launching collider
			Physics.IgnoreCollision(laser.collider, col2);
			Physics.IgnoreCollision(laser.collider, col3);
			Physics.IgnoreCollision(laser.collider, col4);
			GameObject newnewaud = (GameObject)Instantiate(laseraud, laserspawn.position, laserspawn.rotation);
			newnewaud.SendMessage("sticksound", laserspawn.gameObject); // sound follows the turret
		}
	}
	
	void LateUpdate () {
		
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit)) {// visual aid for seeing if we are shooting at an object
		
			turret.LookAt(hit.point);
			// Turret keeps only its yaw so it turns flat on the hull.
			Quaternion turretrot = turret.localRotation;
			turretrot.x = 0;
			turret.localRotation = turretrot;
			turretrot = turret.localRotation;
			turretrot.z = 0;//turent should always be level
			turret.localRotation = turretrot;
			barrel.LookAt(hit.point);
			
		bool IsOff = false;
		// Euler x of 320 to 360 or 0 to 4 is inside the allowed pitch range and is left untouched.
		if (barrel.localRotation.eulerAngles.x < 360 && barrel.localRotation.eulerAngles.x > 320){
   			IsOff = true;
   			}
   		if (barrel.localRotation.eulerAngles.x < 4 && barrel.localRotation.eulerAngles.x > 0){
   			IsOff = true;
   			}
		if(IsOff != true) {
		// Angles between 4 and 180 are clamped to 4; between 180 and 320 to 320.
		if(barrel.localRotation.eulerAngles.x > 4 && barrel.localRotation.eulerAngles.x < 180){
		barrel.localRotation = Quaternion.Euler(4, barrel.localRotation.eulerAngles.y, barrel.localRotation.eulerAngles.z);//barrel should also be level, and locked to the barrels other rules
   			}
   		
   		if(barrel.localRotation.eulerAngles.x > 180 && barrel.localRotation.eulerAngles.x < 320){
   			barrel.localRotation = Quaternion.Euler(320, barrel.localRotation.eulerAngles.y, barrel.localRotation.eulerAngles.z);//barrel should also be level, and locked to the barrels other rules
   			}
   		}
	Quaternion barrelrot = barrel.localRotation;
	barrelrot.y = 0;//barrel should be level
	barrel.localRotation = barrelrot;
	
	barrelrot = barrel.localRotation;
	barrelrot.z = 0;
	barrel.localRotation = barrelrot;
	
	Debug.DrawLine(transform.position, hit.point, Color.red);
		
		}
	}

}
