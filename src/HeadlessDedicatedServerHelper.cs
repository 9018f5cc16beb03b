/*
 * When HeadlesssDedServer.isServerHost is set, runs this client as a quiet host. Start lowers the
 * network send rate and gives the spawn point a kinematic Rigidbody, OnGUI shows whom it hosts
 * for, and Update mutes audio, hides the audio GUI, throttles the frame rate and leaves once the
 * room has emptied after others joined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HeadlessDedicatedServerHelper : Photon.MonoBehaviour
{
    public HeadlesssDedServer headless;

    public AudioController acon;

    public AuthGameObject authobj;

    public GUIStyle labelStyle;

    // Set once anyone besides the host has been in the room.
    private bool hadPlayers;

    public virtual IEnumerator Start()
    {
        if (HeadlesssDedServer.isServerHost)
        {
            // Photon sends 11 times per second on the host.
            PhotonNetwork.sendRate = 11;
            if (Application.loadedLevelName == "CCWhirldScene")
            {
                // In CCWhirldScene, Start waits one frame at a time until /Spawn Point exists.
                while (!((UnityEngine.Object)GameObject.Find("/Spawn Point")))
                {
                    yield return null;
                }
            }
            GameObject spawnpoint = GameObject.Find("/Spawn Point");
            // A Rigidbody is added only if one is missing, and it is then made kinematic so
            // physics does not move the spawn point.
            if (!((UnityEngine.Object) ((Rigidbody) spawnpoint.GetComponent(typeof(Rigidbody)))))
            {
                spawnpoint.AddComponent(typeof(Rigidbody));
            }
            (spawnpoint.rigidbody).isKinematic = true;
        }
    }

    public virtual void OnGUI()
    {
        if (HeadlesssDedServer.isServerHost)
        {
            GUI.Label(
                new Rect(0f, 0f, Screen.width, Screen.height),
                RuntimeServices.op_Addition("Hosting for player ", AuthGameObject.username),
                labelStyle);
        }
    }

    public virtual void Update()
    {
        if (HeadlesssDedServer.isServerHost)
        {
            AudioController.hideGUI = true;
            AudioListener.volume = 0f;
            // The frame rate is 11 while the host is alone and 22 once anyone else is in the room;
            // the first time someone else is seen, hadPlayers is set.
            if (RuntimeServices.EqualityOperator(
                UnityRuntimeServices.GetProperty(PhotonNetwork.playerList, "Count"),
                1))
            {
                Application.targetFrameRate = 11;
            }
            else
            {
                Application.targetFrameRate = 22;
                hadPlayers = true;
            }
            // A room emptied of players (the host, always in playerList, is left alone) makes the
            // host leave, unregister and return to the menu.
            if (hadPlayers && RuntimeServices.ToBool(
                RuntimeServices.InvokeBinaryOperator(
                    "op_LessThanOrEqual",
                    UnityRuntimeServices.GetProperty(PhotonNetwork.playerList, "Count"),
                    1)))
            {
                PhotonNetwork.LeaveRoom();
                MasterServer.UnregisterHost();
                Application.LoadLevel("Menu");
            }
        }
    }
}
