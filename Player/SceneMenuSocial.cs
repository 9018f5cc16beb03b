// The Menu's social parts (host's part): the camera's menu bar strings and the references it draws with,
// its PhotonView for the lobby chat RPC, and the achievement list the auth object holds (names from the
// code's gotAch calls, descriptions from what each caller checks).
using UnityEngine;

public static partial class Scenes
{
    static readonly string[] Achievements =
    {
        "I am a Server|Host a game.", "Six in a Row|Get six kills in a row.", "Playing God|Save a world from the level editor.",
        "Whoosh!|Get launched by a ramp.", "Accidents Happen|Kill a teammate.", "Suicide|You managed to kill yourself.",
        "Boom!|Blow up every canister on Chokepoint.", "Find the Railgun|Pick up the railgun on Battle Island.",
        "Getting Rich Quick|Earn 350 credits in one round.", "To Infinity & Beyond|Fly a car 1000 up.",
        "Ol' One-Hundred|Drive at 100 mph.", "I am a Fish|Stay under water.", "Need For Speed|Equip the boost.",
        "All Sold Out|Own every item in the store.", "Two Hours|Play for two hours.",
    };

    static void MenuSocial(AdjustCamDistance adjust, GameObject auth, DisplayTopPlayers top, MasterServerScript master)
    {
        adjust.menuStrings = new[] { "Servers", "Rankings", "Achievements", "Worlds", "Profile", "Chat" };
        adjust.authobj = auth.GetComponent<AuthGameObject>();
        adjust.dplayer = top;
        adjust.displaytopplayers = top.gameObject;
        adjust.mscript = master;
        Add<PhotonView>(adjust.gameObject).viewID = 1;
        AuthGameObject a = auth.GetComponent<AuthGameObject>();
        a.ach = System.Array.ConvertAll(Achievements, s => s.Split('|')[0]);
        a.achDesc = System.Array.ConvertAll(Achievements, s => s.Split('|')[1]);
    }
}
