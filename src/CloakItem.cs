/*
 * A pickup that cloaks the local player's car on contact. It then hides itself on every client and
 * comes back 150 seconds after the pickup's network timestamp, or at the end of the round.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CloakItem : Photon.MonoBehaviour
{
	public ParticleEmitter glow;

	private bool disabled;

	private ChatScript cscript;

	private HealthBar hbar;

	public virtual void OnTriggerEnter(Collider objenter)
	{
		// While disabled, another trigger only hides the renderer and glow again.
		if (disabled)
		{
			if (((Renderer)base.renderer).enabled)
			{
				((Renderer)base.renderer).enabled = false;
			}
			if (((Component)glow).particleEmitter.emit)
			{
				((Component)glow).particleEmitter.emit = false;
			}
			return;
		}
		if (((Object)((Component)objenter).gameObject).name == "MainBoxCol")
		{
			ReturnName returnName = (ReturnName)((Component)objenter).gameObject.GetComponent("ReturnName");
			// Only the owner of the car's collider, when it is not AI and ChatScript.isCar is
			// true, sends the cloak. The hide RPC is buffered, so late joiners also see the item
			// as taken.
			if (((PhotonView)((Component)objenter).gameObject.GetComponent(typeof(PhotonView))).isMine && !returnName.returnAI() && ChatScript.isCar)
			{
				((PhotonView)((Component)objenter).gameObject.GetComponent(typeof(PhotonView))).RPC("Cloak", PhotonTargets.All, 1245);
				((PhotonView)((Component)this).gameObject.GetComponent(typeof(PhotonView))).RPC("destroy", PhotonTargets.AllBuffered);
			}
		}
		if (((Object)((Component)objenter).gameObject).name == "HumanPrefab(Clone)" && ((PhotonView)((Component)((Component)objenter).transform).gameObject.GetComponent(typeof(PhotonView))).isMine && !ChatScript.isCar)
		{
			GameObject.Find("/GUI/SubMessage").SendMessage("setMessage", "You cannot pick up items when outside the car!");
		}
	}

	public virtual IEnumerator enabledelegate(float t)
	{
		// This waits until network time reaches t or the round ends, whichever comes first.
		while (!(PhotonNetwork.time >= t) && !HealthBar.showendofround)
		{
			yield return null;
		}
		((Component)this).renderer.enabled = true;
		disabled = false;
		glow.emit = true;
		if (PhotonNetwork.isMasterClient)
		{
			// Clearing the buffered RPCs on the master client keeps late joiners from hiding the
			// reappeared item.
			PhotonNetwork.RemoveRPCs(photonView);
		}
	}

	[RPC]
	public virtual void destroy(PhotonMessageInfo info)
	{
		((Renderer)base.renderer).enabled = false;
		((Component)glow).particleEmitter.emit = false;
		disabled = true;
		// Using the sender's timestamp makes every client reappear at the same network time.
		StartCoroutine(enabledelegate((float)info.timestamp + 150f));
	}
}
