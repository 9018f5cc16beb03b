/*
 * Waits until starter receives a non-empty name. It then re-requests the CarbonCombat host list
 * every two seconds and joins, through Photon, any listed host whose comment is Admin.
 */
using System;
using UnityEngine;

[Serializable]
public class ReconnecttoServer : Photon.MonoBehaviour
{
    public float counter = 2f;
    public string hname = string.Empty;

    public virtual void starter(string t)
    {
        this.hname = t;
    }

    public virtual void Awake()
    {
        MasterServer.RequestHostList("CarbonCombat");
    }

    public virtual void Update()
    {
        // hname only switches the search on; hosts are matched by comment, not by this name.
        if (this.hname != string.Empty)
        {
            if (this.counter <= 0) {
                MasterServer.ClearHostList();
                MasterServer.RequestHostList("CarbonCombat");
                this.counter = 2f;
            } else
            {
                this.counter -= Time.deltaTime;
            }

            var hostData = MasterServer.PollHostList();
            foreach (var eo in hostData)
            {
                if (eo.comment == "Admin")
                    PhotonNetwork.JoinRoom(eo.guid);
            }
        }
    }
}
