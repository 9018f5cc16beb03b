/*
 * Declares a Photon behaviour whose only member is a private timer that starts at 5.
 */
using UnityEngine;


public class MasterServerScript_1 : Photon.MonoBehaviour {
	
	private float timer = 5;
}
