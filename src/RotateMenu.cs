/*
 * Spins the object 10 degrees per second about y while pulsing the sun's intensity between 0.3 and
 * 1.1 at 0.4 per second, clamping at each end before reversing. startStopRotate switches only the
 * spin.
 */
using UnityEngine;

public class RotateMenu : MonoBehaviour {

	public Light mainsun;
	private bool animateup = true;
	private bool rotate = true;
	// Update is called once per frame
	
	public void Update () {
		if(rotate)
		transform.Rotate(0,10*Time.deltaTime,0);
		
		if(animateup){
			if(mainsun.intensity<1.1f){
				mainsun.intensity += 0.4f*Time.deltaTime;
			}
			else{
				mainsun.intensity = (1.1f);
				animateup = false;
			}
		}
		else{
			if(mainsun.intensity>0.3f){
				mainsun.intensity -= 0.4f*Time.deltaTime;
			}
			else{
				mainsun.intensity = (0.3f);
				animateup = true;
			}
		}
	}
	
	public void startStopRotate(bool t){
		rotate = t;
	}
}
