/*
 * Switches every player's car between two sync modes as the room's player count crosses ten. Above
 * ten, PhotonViews observe Rigidbodies and NetworkRigidbody is added; at ten or fewer, they
 * observe the PlayerLocal and PlayerRemote scripts. The master client's own instance broadcasts
 * the count through the updateCount RPC on joins and leaves. Every client applies that count to
 * its local car and to each remote "CarPrefab(Clone)", and the static isenabled flag records the
 * active mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NetworkMode : Photon.MonoBehaviour
{
    public SpawningScript spwnsrc;

    [NonSerialized]
    public static bool isenabled = true;

    public virtual void Awake()
    {
        isenabled = true;
        StartCoroutine(this.coRoutine());
    }

    public virtual System.Collections.IEnumerator coRoutine()
    {
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        isenabled = true;

        // On the master client, an instance it doesn't own belongs to another player's newly
        // instantiated object, so the master asks its own cars to rebroadcast the current count to
        // that newcomer.
        if (PhotonNetwork.isMasterClient && !photonView.isMine)
        {
            int index = 0;
            GameObject[] gameObjects = (GameObject[]) UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
            for(int count = gameObjects.Length; index < count; index++)
            {
                // Unity names instantiated copies with a "(Clone)" suffix, so this matches spawned
                // cars; DontRequireReceiver keeps the message silent on cars without
                // APersonJoined.
                if(gameObjects[index].name == "CarPrefab(Clone)" && gameObjects[index].GetComponent<PhotonView>().isMine)
                {
                    gameObjects[index].SendMessage("APersonJoined", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        yield break;
    }

    public virtual void OnPhotonPlayerConnected()
    {
        // The joining player is in the list already, so the 11th player switches.
        if (PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length > 10)
        {
            // Every NetworkMode gets this callback, but only the master-owned instance sends, so
            // one RPC goes out per join; e.g. an 11th player makes the length 11 and everyone runs
            // updateCount(11).
            if (photonView.isMine)
                ((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC("updateCount", PhotonTargets.All, new object[]
                {
                    PhotonNetwork.playerList.Length
                });
        }
    }

    public virtual void APersonJoined()
    {
        // Reached through SendMessage from coRoutine, so the master rebroadcasts the count even
        // when no player-connected callback fired.
        OnPhotonPlayerConnected();
    }

    public virtual void OnPhotonPlayerDisconnected()
    {
        // Mirrors the join check: with fewer than 11 entries the count is broadcast, e.g. 10 gives
        // updateCount(10) and the script-driven mode returns.
        if (PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length < 11)
        {
            if (photonView.isMine)
                ((PhotonView) gameObject.GetComponent(typeof(PhotonView))).RPC("updateCount", PhotonTargets.All, new object[]
                {
                    PhotonNetwork.playerList.Length
                });
        }
    }

    [RPC]
    public virtual void updateCount(int i)
    {
        // Eleven or more takes the Rigidbody branch and ten or fewer restores the scripts,
        // matching the thresholds in the join and leave callbacks.
        if (i > 10)
        {
            isenabled = false;
            photonView.observed = gameObject.rigidbody;
            // With team2 empty, the PlayerLocal to change sits on the "Spawn Point" object;
            // otherwise it is on SpawningScript.playertrans.
            if (SpawningScript.team2 == string.Empty)
            {
                Destroy(GameObject.Find("Spawn Point").GetComponent("PlayerLocal"));
                Destroy(GameObject.Find("Spawn Point").GetComponent("Rigidbody"));
            }
            else
            {
                Destroy(SpawningScript.playertrans.gameObject.GetComponent("PlayerLocal"));
                SpawningScript.playertrans.GetComponent<PhotonView>().observed = SpawningScript.playertrans.gameObject.rigidbody;

                if(SpawningScript.playertrans.gameObject.GetComponent("NetworkRigidbody") == null)
                    SpawningScript.playertrans.gameObject.AddComponent("NetworkRigidbody");
            }
            int index = 0;
            GameObject[] gameObjects = (GameObject[]) UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
            for (int count = gameObjects.Length; index < count; index++)
            {
                if (gameObjects[index].name == "CarPrefab(Clone)"
                    && !gameObjects[index].GetComponent<PhotonView>().isMine)
                {

                    // Switched off, not destroyed: a PlayerRemote added back would lack its inspector references.
                    if (gameObjects[index].GetComponent("PlayerRemote") != null)
                        ((Behaviour)gameObjects[index].GetComponent("PlayerRemote")).enabled = false;

                    // Checked first so repeated counts above ten, e.g. 11 then 12, don't add a
                    // second NetworkRigidbody.
                    if (gameObjects[index].GetComponent("NetworkRigidbody") == null)
                        gameObjects[index].AddComponent("NetworkRigidbody");

                    // Remote cars now stream their Rigidbody instead of PlayerRemote.
                    gameObjects[index].GetComponent<PhotonView>().observed = gameObjects[index].gameObject.rigidbody;
                }
            }
        }
        else
        {
            isenabled = true;
            if (SpawningScript.team2 == string.Empty)
            {
                if (GameObject.Find("Spawn Point").GetComponent("PlayerLocal") == null)
                    GameObject.Find("Spawn Point").AddComponent("PlayerLocal");
                if (GameObject.Find("Spawn Point").GetComponent("Rigidbody") == null)
                    GameObject.Find("Spawn Point").AddComponent("Rigidbody");
                // Made kinematic so physics doesn't move the spawn point; this runs even when the
                // Rigidbody already existed.
                GameObject.Find("Spawn Point").rigidbody.isKinematic = true;
            }
            else
            {
                if (SpawningScript.playertrans.gameObject.GetComponent("NetworkRigidbody") != null)
                    Destroy(SpawningScript.playertrans.gameObject.GetComponent("NetworkRigidbody"));

                if (SpawningScript.playertrans.gameObject.GetComponent("PlayerLocal") == null)
                    SpawningScript.playertrans.gameObject.AddComponent("PlayerLocal");

                // The view goes back to observing the PlayerLocal script rather than the
                // Rigidbody.
                SpawningScript.playertrans.GetComponent<PhotonView>().observed = SpawningScript.playertrans.gameObject.GetComponent("PlayerLocal");                
            }

            int index = 0;
            GameObject[] gameObjects = (GameObject[]) UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
            for (int count = gameObjects.Length; index < count; index++)
            {
                if (gameObjects[index].name == "CarPrefab(Clone)" && !gameObjects[index].GetComponent<PhotonView>().isMine)
                {
                    // Added only if missing and then enabled, since the above-ten branch disables
                    // PlayerRemote instead of removing it.
                    if (gameObjects[index].GetComponent("PlayerRemote") == null)
                        gameObjects[index].AddComponent("PlayerRemote");
                    ((Behaviour)gameObjects[index].GetComponent("PlayerRemote")).enabled = true;

                    if (gameObjects[index].GetComponent("NetworkRigidbody") != null)
                        Destroy(gameObjects[index].GetComponent("NetworkRigidbody"));

                    gameObjects[index].GetComponent<PhotonView>().observed = gameObjects[index].GetComponent("PlayerRemote");
                }
            }
        }
    }
}
