// The host's part of the level editor scene, Forge_Scene.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// GizmoLayer holds the move handles. Ground and terrain are the two layers ForgeCam's
    /// placement ray may hit: (1 &lt;&lt; 9) | (1 &lt;&lt; 15) = 512 + 32768 = 33280.
    /// </summary>
    const int GizmoLayer = 8, GroundLayer = 9, TerrainLayer = 15;

    /// <summary>
    /// Builds the editor around the main camera: the ground plane, the two spawn markers, a
    /// disabled terrain brush, the palette and the ForgeCam rig. The rig and ForgeGUI are linked to
    /// each other.
    /// </summary>
    static void Forge()
    {
        Camera cam = MainCamera(new Vector3(0, 125, -30));
        GameObject plane = Box("Plane", null, new Vector3(0, 99.5f, 0), new Vector3(2000, 1, 2000));
        // On GroundLayer so that ForgeCam's layerMask finds the plane when placing pieces.
        plane.layer = GroundLayer;
        Add<MeshRenderer>(plane).material = new Material(Shader.Find("Diffuse"));
        Box("RedSpawn(Clone)", null, new Vector3(20, 101, 0), new Vector3(4, 2, 4));
        Box("BlueSpawn(Clone)", null, new Vector3(-20, 101, 0), new Vector3(4, 2, 4));
        Add<Projector>(Obj("TerrainBrush", null, new Vector3(0, 700, 0))).enabled = false;

        GameObject[] pieces = ForgePieces();
        ForgeGUI gui = Add<ForgeGUI>(cam.gameObject);
        Add<ForgeCubePrimativeTile>(cam.gameObject);
        gui.itemObjects = pieces;
        // The palette's names: the pieces' own names as the export code lists them.
        gui.items = new[] { "Terrain", "Cube", "Barricade", "Crate", "Canister", "Health", "Invisibility", "Scots Pine", "Mimosa", "Willow", "Custom Mesh" };
        // One blank icon per palette piece, so icons has the same length as itemObjects (11).
        gui.icons = new Texture[pieces.Length];
        for (int i = 0; i < pieces.Length; i++) gui.icons[i] = Blank();
        gui.chairlist = new Texture[] { Blank(), Blank(), Blank() };
        gui.overlayTex = Blank();
        gui.blueColor = new Color(0.5f, 0.7f, 1, 1);
        // Slot 10 is the CustomMeshPrefab, the last piece ForgePieces returns.
        gui.customMeshObject = pieces[10];

        GameObject rig = Obj("ForgeCam", null, cam.transform.position);
        // The rig starts at the camera's spot, and both are pitched 40 degrees down.
        rig.transform.rotation = cam.transform.rotation = Quaternion.Euler(40, 0, 0);
        ForgeCam fcam = Add<ForgeCam>(rig);
        Add<ForgeAboveTerrain>(rig);
        gui.fcam = fcam;
        fcam.fgui = gui;
        fcam.itemPrefab = pieces;
        fcam.layerMask = (1 << GroundLayer) | (1 << TerrainLayer);
        // myLayerMask hits every layer but the gizmo (8) and Ignore Raycast (2). myMoveLayerMask
        // hits only the gizmo layer, so handles are picked apart from pieces.
        fcam.myLayerMask = ~((1 << GizmoLayer) | (1 << 2));
        fcam.myMoveLayerMask = 1 << GizmoLayer;
        fcam.undoOrig = Obj("UndoOrig").transform;
        fcam.origMoveRotObj = Obj("RotateOrig").transform;
        // ForgeCam gets the handle set inactive, as Gizmo leaves it.
        fcam.objectTool = Gizmo();
    }

    // The move/rotate/scale handles, on their own layer, kept off the object's centre lines.
    static Transform Gizmo()
    {
        GameObject tool = Obj("ObjectTool");
        Transform arrows = Obj("ArrowParent", tool.transform).transform;
        string[] axes = { "X", "Y", "Z" };
        Vector3[] dirs = { Vector3.right, Vector3.up, Vector3.forward };
        for (int i = 0; i < 3; i++)
        {
            // For each axis, e.g. X: an arrow at (9,0,0) that is 4 long along X (1 + 3). A ring at
            // (0,7,7), off the X line. Drag cubes at (6,0,0) and (-6,0,0).
            Box("Arrow" + axes[i], arrows, dirs[i] * 9, Vector3.one + dirs[i] * 3).layer = GizmoLayer;
            Box("Ring" + axes[i], tool.transform, (Vector3.one - dirs[i]) * 7, Vector3.one).layer = GizmoLayer;
            Box("DragCube" + axes[i], tool.transform, dirs[i] * 6, Vector3.one).layer = GizmoLayer;
            Box("DragCube" + axes[i] + "2", tool.transform, -dirs[i] * 6, Vector3.one).layer = GizmoLayer;
        }
        tool.SetActive(false);
        return tool.transform;
    }

    // The palette in ForgeCam/ForgeGUI order: slot 0 the terrain tool, export code N at N+1, the custom mesh at 10.
    static GameObject[] ForgePieces()
    {
        // The heightmap is 65 samples across (2^6 + 1) and spans 2000 by 2000, the plane's extent,
        // with 100 of height range. The alphamap has two empty splat layers.
        TerrainData data = new TerrainData();
        data.heightmapResolution = 65;
        data.size = new Vector3(2000, 100, 2000);
        data.alphamapResolution = 64;
        data.splatPrototypes = new[] { new SplatPrototype(), new SplatPrototype() };
        GameObject terrain = Prefab("ForgeTerrainObject", go => Add<TerrainDeform>(go).initTerrainAsset = data);
        GameObject cube = Prefab("ForgeCubePrimative", go =>
        {
            go.tag = "AutoTile";
            Add<BoxCollider>(go);
            Add<MeshRenderer>(go).material = new Material(Shader.Find("Diffuse"));
            // Eight colours for ForgeCubePrimColor to choose from.
            Add<ForgeCubePrimColor>(go).colorArr = new[] { Color.red, Color.green, Color.blue, Color.yellow, new Color(0, 1, 1, 1), new Color(1, 0, 1, 1), Color.white, Color.black };
            GameObject corners = Obj("Parent", go.transform);
            // Two corner markers on opposite corners of the cube's top face. Their parent is
            // hidden after they are built.
            foreach (Vector3 at in new[] { new Vector3(-0.5f, 0.5f, -0.5f), new Vector3(0.5f, 0.5f, 0.5f) })
            {
                GameObject corner = Obj("Corner", corners.transform, at);
                Add<MeshRenderer>(corner);
                Add<ForgeCubePrimative>(corner);
            }
            corners.SetActive(false);
            // With the 10 x 1 x 10 scale, the corners' local ±0.5 on x and z becomes ±5 in the
            // parent's space.
            go.transform.localScale = new Vector3(10, 1, 10);
        });
        // The index order is fixed: 0 terrain, 1 cube, 2 barricade, 3 crate, 4 canister, 5 health,
        // 6 invisibility, 7 to 9 trees, 10 custom mesh. It matches gui.items, and CustomWorld
        // overwrites slots 5 and 6 by index.
        return new[]
        {
            terrain, cube, Piece("Barracade", new Vector3(6, 2, 1)), Piece("CratePrefab", new Vector3(2, 2, 2)),
            Piece("CanisterPrefab", new Vector3(1, 2, 1)), Piece("ForgeHealthItem", Vector3.one), Piece("ForgeInvisItem", Vector3.one),
            Piece("ScotsPineTypeB (With Collider)", new Vector3(1, 8, 1)), Piece("Mimosa (With Collider)", new Vector3(1, 6, 1)),
            Piece("Willow (With Collider)", new Vector3(1, 7, 1)), Prefab("CustomMeshPrefab", go => Add<OBJ>(go)),
        };
    }

    static GameObject Piece(string name, Vector3 size)
    {
        // A plain piece: a box collider of the given size and a renderer.
        return Prefab(name, go =>
        {
            Add<BoxCollider>(go).size = size;
            Add<MeshRenderer>(go);
        });
    }
}

public static partial class Scenes
{
    // A custom world's part of CCWhirldScene, for the map's builder to call: CWFLoader with the pieces it builds
    // (as the editor's palette, the pickups' stand-ins replaced by SpawningScript's pickups), the plane and the
    // spawn roots it moves, the statics' parent. Only a custom map holds the loader: its Start reads the world text.
    public static void CustomWorld(SpawningScript spawn)
    {
        if (CWFLoader.worldData == "") return;
        GameObject loaderObj = Obj("CWFLoader");
        Add<PhotonView>(loaderObj);
        CWFLoader loader = Add<CWFLoader>(loaderObj);
        // A fresh palette for the loader. Slots 5 and 6 (health and invisibility) become pieces
        // named as the pickups.
        loader.items = ForgePieces();
        loader.items[5] = Piece("HealthPickup Prefab", Vector3.one);
        loader.items[6] = Piece("CloakPickupPrefab", Vector3.one);
        loader.planeTex = new Texture[] { Blank(), Blank(), Blank() };
        loader.spwnsrc = spawn;
        loader.statparent = Obj("StaticObjectsParent").transform;
        Add<MeshRenderer>(Box("Plane", null, new Vector3(0, 99.5f, 0), new Vector3(2000, 1, 2000))).material = new Material(Shader.Find("Diffuse"));
        SpawnRoot("BlueSpawn", spawn.spawn1, spawn.spawn2, spawn.spawn3, spawn.spawn4, spawn.spawn5, spawn.spawn6);
        SpawnRoot("RedSpawn", spawn.redspawn1, spawn.redspawn2, spawn.redspawn3, spawn.redspawn4, spawn.redspawn5, spawn.redspawn6);
        Obj("BotSpectator");
        Add<ForgeCubePrimativeTile>(Camera.main.gameObject);
        spawn.pickups = new[]
        {
            Pickup("HealthPickup", (go, glow) => { HealthItem h = Add<HealthItem>(go); h.glow = glow; h.crate = Add<MeshRenderer>(Obj("Crate", go.transform)); }),
            Pickup("CloakPickup", (go, glow) => Add<CloakItem>(go).glow = glow),
        };
        // Runs last, after every PhotonView above has been added.
        PhotonLoopback.AssignSceneViewIDs();
    }

    // The root the loader moves, holding a team's spawn spots around it.
    static void SpawnRoot(string name, params GameObject[] spots)
    {
        Vector3 centre = Vector3.zero;
        // Each position is divided by the count before adding, so the sum is the mean. For
        // example, x of 10 and 30 gives 5 + 15 = 20. With no spots the loop never divides and the
        // centre stays at zero.
        foreach (GameObject s in spots) centre += s.transform.position / spots.Length;
        Transform root = Obj(name, null, centre).transform;
        // Reparented only after the root is placed. Setting transform.parent keeps each spot's
        // world position, so the spots stay put and move with the root afterwards.
        foreach (GameObject s in spots) s.transform.parent = root;
    }

    static GameObject Pickup(string name, System.Action<GameObject, ParticleEmitter> item)
    {
        // A 2 x 2 x 2 trigger with a renderer and a view. The item callback gets the new Glow
        // emitter and adds its own script. ReturnOriginalReferences is added after that script.
        return Prefab(name, go =>
        {
            BoxCollider box = Add<BoxCollider>(go);
            box.size = new Vector3(2, 2, 2);
            box.isTrigger = true;
            Add<MeshRenderer>(go);
            Add<PhotonView>(go);
            item(go, Add<ParticleEmitter>(Obj("Glow", go.transform)));
            Add<ReturnOriginalReferences>(go);
        });
    }
}
