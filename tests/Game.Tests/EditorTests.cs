/*
 * Drives the Forge_Scene editor through scripted input lines (keys, mouse points, clicks, typed
 * text and waits), then checks placed pieces, terrain height, printed GUI text and what reaches
 * the in-process backend. Each test starts from Editor(), and the shared scripts Place, MoveRed
 * and Raise are chained with Run, so each later step acts on the scene the earlier ones left.
 * Tests that upload or download wrap themselves in a Backend, whose Dispose clears UNITY_HOSTS
 * again. The multiplayer tests go on into the lobby through Custom and read the loopback network's
 * buffered RPCs to see what a joining client would receive.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class EditorTests
{
    // Right-clicks place a cube (slot 1), a crate (slot 3) and a health pickup (slot 5) on the ground.
    static readonly string[] Place = { "wait 0.5", "key 3", "mouse 512 500", "key Mouse1", "key 3", "key 3", "mouse 400 450", "key Mouse1", "key 3", "key 3", "mouse 620 450", "key Mouse1", "wait 0.2" };
    // Selects the red spawn and types its z; a click beside the fields gives the keys back.
    static readonly string[] MoveRed = { "clickat 858 368", "type 2 15", "clickat 880 165" };
    // Slot 0 places the terrain; a held click raises it.
    static readonly string[] Raise = { "key 1", "key 1", "key 1", "key 1", "key 1", "mouse 512 300", "key Mouse1", "wait 0.5", "mouse 512 250", "key Mouse0 0.5" };

    // The editor at the screen size the points above are for, no axis held (an earlier game may have left either).
    static Play Editor()
    {
        Screen.SetResolution(1024, 768, false);
        foreach (string axis in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y", "Fire1", "Brake", "Option" }) HostInput.SetAxis(axis, 0);
        // Play's constructor reseeds Random and resets the host, the input, the loopback network
        // and the prefs before starting the scene, so each editor run begins from an empty level.
        return new Play("Forge_Scene");
    }

    /// <summary>
    /// The leading slash limits GameObject.Find to root objects, so a nested child is not matched;
    /// when nothing matches, Find gives null and reading transform throws, which fails the test at
    /// that line.
    /// </summary>
    static Transform Find(string name) { return GameObject.Find("/" + name).transform; }

    /// <summary>
    /// Cast flattens the 65 by 65 height block read from the terrain's corner, and Max keeps its
    /// highest sample; Unity gives heights normalised to 0..1, so the ranges checked against this
    /// peak are fractions of the terrain's height scale.
    /// </summary>
    static float Peak() { return Terrain.activeTerrain.terrainData.GetHeights(0, 0, 65, 65).Cast<float>().Max(); }

    [Fact]
    public void Pieces_are_placed_then_one_is_moved_and_coloured_and_a_move_is_undone()
    {
        // The crate's position is saved before the edits so the test can later prove that the undo
        // put it back exactly.
        Play play = Editor().Run(Place);
        Vector3 crate = Find("CratePrefab(Clone)").position;
        // Clicks the cube, types -20 into field 0 and clicks away, presses c once, then clicks the
        // crate and types 10 into its z; with the Brake axis held, z undoes the crate move, and
        // Brake is released afterwards.
        play.Run("clickat 512 493", "type 0 -20", "clickat 880 165", "key c", "clickat 399 443", "type 2 10", "clickat 880 165", "axis Brake 1", "key z", "axis Brake 0");
        Assert.Contains("Label \"Press [x] to duplicate\\nPress [c] to change color\"", play.Text);
        Assert.Equal(-20f, Find("ForgeCubePrimative(Clone)").position.x);
        // The colour index after a single press of c; the pasted-text test expects the same value
        // after its one press.
        Assert.Equal(7, Find("ForgeCubePrimative(Clone)").GetComponent<ForgeCubePrimColor>().curColor);
        Assert.Equal(crate, Find("CratePrefab(Clone)").position);
        Assert.NotNull(GameObject.Find("/ForgeHealthItem(Clone)"));
    }

    [Fact]
    public void The_terrain_is_placed_from_slot_0_raised_by_a_click_and_lowered_with_shift()
    {
        Play play = Editor().Run(Raise);
        float raised = Peak();
        play.Run("axis Fire1 1", "key LeftShift 0.2", "axis Fire1 0");
        Assert.Contains("Label \"Click to raise terrain\\n[Shift] + click to lower\"", play.Text);
        // The half-second raise must lift the peak above 0.1 while staying under the normalised
        // top of 1, and lowering must take it at least 0.05 below the raised value.
        Assert.InRange(raised, 0.1f, 1f);
        Assert.InRange(Peak(), 0f, raised - 0.05f);
    }

    [Fact]
    public void The_world_is_uploaded_to_creator_php_and_its_link_is_shown()
    {
        // Backend maps every listed host to the in-process server, so the upload lands in
        // backend.State.Worlds and its file name can be checked against the link on screen.
        using (Backend backend = new Backend())
        {
            // The chained scripts place the pieces, set the red spawn's z to 15 and raise the
            // terrain, then m opens the menu and the online export is clicked.
            Play play = Editor().Run(Place).Run(MoveRed).Run(Raise).Run("key m", "wait 0.5", "click To URL (online)", "wait 0.5");
            GameServer.World world = backend.State.Worlds.Last();
            Assert.Contains("TextField \"http://203.0.113.10/Worlds/" + world.File + "\"", play.Text);
            // name*ground*blue spawn*red spawn$pieces$codes, as both readers take it
            string[] head = world.Data.Split('$')[0].Split('*');
            // With name and ground skipped, only the two spawns remain as position#rotation: blue
            // where the editor starts it, and red with MoveRed's z of 15.
            Assert.Equal(new[] { "-20,101,0#0,0,0", "20,101,15#0,0,0" }, head.Skip(2));
            // Skipping the first entry of the third section and cutting each of the others to
            // three characters leaves the check independent of whatever follows each code.
            Assert.Equal(new[] { "2", "4", "T_R" }, world.Data.Split('$')[2].Split(',').Skip(1).Select(c => c.Substring(0, Math.Min(3, c.Length))));
        }
    }

    [Fact]
    public void A_failed_upload_shows_the_error_on_the_button()
    {
        // A new temp file is empty, so the hosts file maps no host at all and the upload has no
        // server to reach.
        string hosts = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("UNITY_HOSTS", hosts);
        // The finally clears the variable and deletes the file even when an assertion throws, so
        // later tests do not inherit an empty hosts file.
        try
        {
            Play play = Editor().Run("key m", "wait 0.5", "click To URL (online)", "wait 0.5");
            Assert.Contains("Button \"Error (upload failed)\"", play.Text);
        }
        finally { Environment.SetEnvironmentVariable("UNITY_HOSTS", null); File.Delete(hosts); }
    }

    [Fact]
    public void Pasted_world_text_loads_back_into_the_editor_with_both_spawns_in_place()
    {
        // The first editor builds the same world as the upload test, recolours the cube once with
        // c and exports the world as text.
        Play first = Editor().Run(Place).Run(MoveRed).Run("clickat 512 493", "key c", "key m", "wait 0.5", "click To Text (copy 'n paste)");
        // The export is the last printed TextField line that contains $, the section separator;
        // the text between its first pair of quotes is the world string.
        string text = first.Text.Split('\n').Last(l => l.StartsWith("  TextField \"") && l.Contains("$")).Split('"')[1];
        // A fresh editor types the string into field 1 of the Load Map window and loads it, so
        // everything checked afterwards can only have come from the text.
        Play play = Editor().Run("key m", "wait 0.5", "click Load Map", "type 1 " + text, "click Load", "wait 0.5");
        Assert.Equal(new Vector3(20, 101, 15), Find("RedSpawn(Clone)").position);
        Assert.Equal(new Vector3(-20, 101, 0), Find("BlueSpawn(Clone)").position);
        Assert.Equal(7, Find("ForgeCubePrimative(Clone)").GetComponent<ForgeCubePrimColor>().curColor);
        Assert.NotNull(GameObject.Find("/ForgeHealthItem(Clone)"));
    }

    [Fact]
    public void A_loaded_world_with_a_custom_mesh_exports_the_mesh_link_again()
    {
        using (Backend backend = new Backend())
        {
            // The stored world holds mesh text under the file name that the world string's link
            // ends in, so loading the world can download the mesh from the backend.
            backend.State.Worlds.Add(new GameServer.World { File = "rock.obj", Data = "v 0 0 0\nv 4 0 0\nv 0 4 0\nf 1 2 3" });
            string text = "Rock*0*-20,101,0#0,0,0*20,101,0#0,0,0$0,101,10#0,0,0#1,1,1$203.0.113.10/Worlds/rock.obj";
            Editor().Run("key m", "wait 0.5", "click Load Map", "type 1 " + text, "click Load", "wait 0.5", "click To Text (copy 'n paste)");
            // The export must reproduce the pasted string character for character, mesh link
            // included.
            Assert.Contains("TextField \"" + text + "\"", Game.Screen());
            // A second piece with the same link checks that a mesh already downloaded still gets
            // its link written once for each piece that uses it.
            text = "Rock*0*-20,101,0#0,0,0*20,101,0#0,0,0$0,101,10#0,0,0#1,1,1*5,101,10#0,0,0#1,1,1$203.0.113.10/Worlds/rock.obj,203.0.113.10/Worlds/rock.obj";
            Editor().Run("key m", "wait 0.5", "click Load Map", "type 1 " + text, "click Load", "wait 0.5", "click To Text (copy 'n paste)");
            Assert.Contains("TextField \"" + text + "\"", Game.Screen()); // the second is the cached mesh's copy
        }
    }

    [Fact]
    public void Opening_the_menu_over_the_custom_mesh_window_leaves_the_cursor_free()
    {
        // Ten presses of 3 move to the slot whose right-click placement opens the custom mesh
        // window, which the first assertion confirms.
        Play play = Editor().Run("wait 0.5", "key 3", "key 3", "key 3", "key 3", "key 3", "key 3", "key 3", "key 3", "key 3", "key 3", "mouse 512 500", "key Mouse1", "wait 0.5");
        Assert.True(ForgeGUI.showMeshWindow);
        // Opening the menu must both close the mesh window and release the cursor lock, so the
        // menu can be used with the mouse.
        play.Run("key m", "wait 0.5");
        Assert.False(ForgeGUI.showMeshWindow);
        Assert.False(Screen.lockCursor);
    }

    [Fact]
    public void Quit_Creator_asks_to_confirm_then_goes_back_to_the_menu()
    {
        // Quit Creator must first ask for confirmation, and confirming must load Menu; both the
        // countdown label and the level change are read from the printed output.
        Play play = Editor().Run("key m", "wait 0.5", "click Quit Creator", "wait 6", "click Quit Creator", "click Confirm (5)");
        Assert.Contains("Button \"Confirm (3)\"", play.Text);
        Assert.Contains("LoadLevel Menu", play.Text);
    }

    // The lobby as a guest.
    static Play Custom()
    {
        if (ConduitInputReciever.ht.Count == 0) new Play("Preloader").Run("wait 0.1"); // its input table, which the maps read
        AuthGameObject.username = LoginWindow.username = "";
        Play play = new Play("Menu");
        // This has to follow new Play, whose constructor deletes all prefs before the scene
        // starts.
        PlayerPrefs.SetInt("tutorialKey", 0);
        return play.Run("wait 1", "click Play as Guest", "wait 6");
    }

    /// <summary>
    /// Positions rebuilt over the network are compared within 0.1 units of each other rather than
    /// for exact equality.
    /// </summary>
    static void Near(Vector3 expected, Transform t) { Assert.InRange(Vector3.Distance(expected, t.position), 0f, 0.1f); }

    [Fact]
    public void The_uploaded_world_starts_from_the_CWF_slot_and_the_master_builds_it_in_CCWhirldScene()
    {
        using (Backend backend = new Backend())
        {
            // The world is uploaded first, and the editor's cube, crate and health positions are
            // kept to compare with the pieces the master rebuilds.
            Editor().Run(Place).Run(MoveRed).Run(Raise).Run("key m", "wait 0.5", "click To URL (online)", "wait 0.5");
            Vector3 cube = Find("ForgeCubePrimative(Clone)").position, crate = Find("CratePrefab(Clone)").position, health = Find("ForgeHealthItem(Clone)").position;
            GameServer.World world = backend.State.Worlds.Last();
            // More Maps opens a field for a world link; typing the uploaded file's link there
            // makes the started server load that world.
            Play play = Custom().Run("click Create Game", "wait 1", "click More Maps", "type 1 http://203.0.113.10/Worlds/" + world.File, "click Start Server", "wait 14");
            Assert.Contains("LoadLevel CCWhirldScene", play.Text);
            Assert.Contains("\\n\\nhttp://203.0.113.10/Worlds/" + world.File + "\"", play.Text); // the welcome in the chat
            Assert.DoesNotContain("Loading Map Data Files", play.Text); // no Whirld overlay over a CWF world
            // The master buffers exactly these two RPCs on CWFLoader, in this order, so a later
            // joiner gets the link before the data; the second one's first argument must equal the
            // stored data unchanged.
            Assert.Equal(new[] { "setWorldURL", "setWD2" }, PhotonLoopback.BufferedRPCs(Find("CWFLoader").GetComponent<PhotonView>()).Select(r => r.Key));
            Assert.Equal(world.Data, PhotonLoopback.BufferedRPCs(Find("CWFLoader").GetComponent<PhotonView>())[1].Value[0]);
            Near(new Vector3(-20, 101, 0), Find("BlueSpawn"));
            Near(new Vector3(20, 101, 15), Find("RedSpawn"));
            Near(cube, Find("StaticObjectsParent/ForgeCubePrimative(Clone)"));
            Near(crate, Find("CratePrefab(Clone)"));
            Near(health, Find("HealthPickup(Clone)")); // SpawningScript.customPickupInstantiate
            // The raised terrain also survives the upload and rebuild, within the same range the
            // editor test checks.
            Assert.InRange(Peak(), 0.1f, 1f);
            Assert.False(CWFLoader.isLoading);
        }
    }

    [Fact]
    public void A_joining_client_builds_the_world_from_the_buffered_RPCs_and_rates_it()
    {
        using (Backend backend = new Backend())
        {
            // The world is put straight into the backend with an author and a name, so the client
            // can fetch it and rate it without any upload first.
            GameServer.World world = new GameServer.World { File = "ace_w9.cwf", Author = "ace", Name = "Ace", Data = "Ace*0*-20,101,0#0,0,0*20,101,15#0,0,0$3,100.5,4#0,0,0#10,1,10$0-2" };
            backend.State.Worlds.Add(world);
            Play play = Custom();
            // The room exists only in the loopback lobby, so this client joins it instead of
            // hosting.
            PhotonLoopback.AddRoom("Ace*1", 8, null, "ace");
            PhotonNetwork.JoinRoom("Ace*1");
            CWFLoader.worldData = "[Get]"; // as MasterServerScript.connectdelegate sets it for a room with a custom map
            play.Run("wait 0.5");
            play.Game.Start("CCWhirldScene"); // ace's buffered RPCs arrive:
            // The two send lines play the master's buffered RPCs in the order the upload test
            // found them buffered, link first and data second.
            play.Run("send /CWFLoader setWorldURL http://203.0.113.10/Worlds/ace_w9.cwf", "send /CWFLoader setWD2 " + world.Data, "wait 1");
            // The cube's colour and the red spawn can only have come from the data sent above.
            Assert.Equal(2, Find("StaticObjectsParent/ForgeCubePrimative(Clone)").GetComponent<ForgeCubePrimColor>().curColor);
            Near(new Vector3(20, 101, 15), Find("RedSpawn"));
            Assert.Equal("Ace", MasterServerScript.gamenamestring);
            // The point is measured from the bottom-right corner, so it follows the screen size
            // set by Play.
            play.Run("clickat " + (Screen.width - 53) + " " + (Screen.height - 226), "wait 0.5"); // the fifth star
            // The rating is added to the very World object the test put in the backend, so it can
            // be read here directly.
            Assert.Equal(new[] { 5 }, world.Ratings);
            Assert.Contains("Box \"Rate World\\n(Rated 5/5)\"", play.Text);
        }
    }
}
