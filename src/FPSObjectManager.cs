/*
 * Shows the local player's minimap arrow or another player's dot, and swaps both to blue materials
 * when the player's team is blue.
 */
using UnityEngine;

[System.Serializable]
public class FPSObjectManager : UnityEngine.MonoBehaviour
{

	public Renderer minimapArrow;
	public Renderer minimapDot;

	public Material blueArrowMat;
	public Material blueDotMat;
	private SpawningScript spawnsrc;

	public virtual void Start ()
	{

		// Ownership is read from the root object's PhotonView.
		if (((PhotonView)transform.root.GetComponent(typeof(PhotonView))).isMine) minimapArrow.enabled = true; else minimapDot.enabled = true;

		if(((GunAndCameraBob)transform.root.gameObject.GetComponent(typeof(GunAndCameraBob))).team == "blue" ){
			minimapArrow.material = blueArrowMat;
			minimapDot.material = blueDotMat;
		}
	}

}
