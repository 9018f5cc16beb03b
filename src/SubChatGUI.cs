/*
 * Draws a small box above the chat that shows one command hint at a time. Two arrow buttons step
 * counter through the five hints and wrap around at either end. The box's position and
 * transparency follow ChatScript's static values.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SubChatGUI : Photon.MonoBehaviour
{
	public GUIStyle backtexture;

	public GUIStyle rightbutton;

	public GUIStyle leftbutton;

	public float h1 = 29f;

	private UnityScript.Lang.Array commandarray = new UnityScript.Lang.Array(new object[]
	{
		"Respawn car = /r or respawn",
		"Evict player = /e Usrname",
		"Private msg = /Usrname Msg",
		"Team chat = /t Msg",
		"Spawn bots = /bots Amt"
	});

	private int counter;

	public ChatScript src;

	public AudioController acon;

	public MasterServerScript mserver;

	public virtual void OnGUI()
	{
		if (!AudioController.hideGUI)
		{
			GUI.depth = -1;
			object p = commandarray[counter];
			float num = ChatScript.pubalpha;
			Color color = GUI.color;
			color.a = num;
			GUI.color = color;
			// Once public chat is fully visible, transparency comes from ChatScript.alpha instead.
			if (ChatScript.pubalpha == 1f)
			{
				float num2 = ChatScript.alpha;
				Color color2 = GUI.color;
				color2.a = num2;
				GUI.color = color2;
			}
			// The group moves with ChatScript.pubheight: at 345.9 it sits at y 431.
			GUI.BeginGroup(new Rect(21f, 431f - (345.9f - ChatScript.pubheight), 241f, h1));
			UnityRuntimeServices.Invoke(typeof(GUI), "Box", new object[3]
			{
				new Rect(0f, 0f, 241f, 29f),
				p,
				backtexture
			}, typeof(MonoBehaviour));
			if (GUI.Button(new Rect(214f, 3f, 15f, 15f), string.Empty, rightbutton))
			{
				counter++;
				// Clients that are neither master nor on a dedicated server skip index 1, the
				// evict hint. Stepping right from 0 lands on 2, and stepping left from 2 lands on
				// 0.
				if (!PhotonNetwork.isMasterClient && !MasterServerScript.connectedToDed && counter == 1)
				{
					counter++;
				}
				if (counter > 4)
				{
					counter = 0;
				}
			}
			if (GUI.Button(new Rect(195f, 3f, 15f, 15f), string.Empty, leftbutton))
			{
				counter--;
				if (!PhotonNetwork.isMasterClient && !MasterServerScript.connectedToDed && counter == 1)
				{
					counter--;
				}
				if (counter < 0)
				{
					counter = 4;
				}
			}
			GUI.EndGroup();
		}
	}
}
