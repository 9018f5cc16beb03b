using System.Linq;
using UnityEngine;
using Xunit;

public class PhotonTests
{
    [Fact]
    public void A_created_room_shows_in_the_server_list_and_the_maps_buffered_XP_RPC_runs_here()
    {
        Play play = InMap.Enter();
        string listed = PhotonNetwork.room.name.Split('*')[0].Replace("[rainy]", "");
        Assert.Contains("Button (disabled) \"" + listed + "\"", play.Text); // drawn by MasterServerScript while the map loads
        PhotonView view = ((RefreshMasterServer)Object.FindObjectOfType(typeof(RefreshMasterServer))).GetComponent<PhotonView>();
        Assert.Contains("myXP", PhotonLoopback.BufferedRPCs(view).Select(r => r.Key));
        play.Run("wait 3"); // the master's comment carries the average XP that myXP worked out (500 until it runs)
        Assert.Equal(DisplayTopPlayers.mypointsStat.ToString(), ((string)PhotonNetwork.room.customProperties["comment"]).Split('|')[7]);
    }
}
