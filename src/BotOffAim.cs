/*
 * Turns this object each frame to face its target plus a random offset on each axis, so aim
 * scatters more as more bots exist; only the client that owns the parent's PhotonView turns it.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BotOffAim : MonoBehaviour {

	public SpawningScript src;
	public BotSpawner bspawn;
	public PauseObject pobj;

	private Transform ptarget;

	/// <summary>
	/// Stores the transform that Attack-named bots aim at; it also decides which offset rule Update
	/// uses.
	/// </summary>
	public void setTarget (Transform t){
		ptarget = t;
	}

	public void Update (){
		if (((PhotonView)transform.parent.GetComponent(typeof(PhotonView))).isMine){
			GameObject[] bots = GameObject.FindGameObjectsWithTag("Bot");
			// The spread grows with the bot count, for example 3 bots and a bacc of 0.5 give
			// offsets within plus or minus 4.
			float offsetX = Random.Range((-(Extensions.get_length(bots) + 5) * PauseObject.bacc), ((Extensions.get_length(bots) + 5) * PauseObject.bacc));
			float offsetZ = Random.Range((-(Extensions.get_length(bots) + 5) * PauseObject.bacc), ((Extensions.get_length(bots) + 5) * PauseObject.bacc));
			float offsetY = Random.Range((-(Extensions.get_length(bots) + 5) * PauseObject.bacc), ((Extensions.get_length(bots) + 5) * PauseObject.bacc));
			// When the target is not the player, the AttackBot count and a fixed 0.65 factor are
			// used instead, so 3 attack bots give plus or minus 5.2.
			if (ptarget != SpawningScript.playertrans){
				bots = GameObject.FindGameObjectsWithTag("AttackBot");
				offsetX = Random.Range((-(Extensions.get_length(bots) + 5) * 0.65f), ((Extensions.get_length(bots) + 5) * 0.65f));
				offsetZ = Random.Range((-(Extensions.get_length(bots) + 5) * 0.65f), ((Extensions.get_length(bots) + 5) * 0.65f));
				offsetY = Random.Range((-(Extensions.get_length(bots) + 5) * 0.65f), ((Extensions.get_length(bots) + 5) * 0.65f));
			}
			// Bots whose root name lacks "Attack" share the spawner's hive-mind target, and the
			// others use their own target.
			Transform enemyTransform = !transform.root.gameObject.name.Contains("Attack") ? BotSpawner.hiveMindTarget : ptarget;
			if (enemyTransform == null){
				return;
			}
			Vector3 forward = new Vector3((enemyTransform.position.x + offsetX), (enemyTransform.position.y + offsetY), (enemyTransform.position.z + offsetZ)) - transform.position;
			transform.rotation = Quaternion.LookRotation(forward);
		}
	}
}
