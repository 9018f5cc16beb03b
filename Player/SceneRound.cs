// The host's part of a round in the map scenes: the HUD's and the end-of-round board's art (blank placeholders named
// for what they show), the cars' team tags, the dimming overlay behind the board, the spectator's free-flying camera and the six border
// triggers around the battlefield (four sides, the sky and under the ground).
using UnityEngine;

public static partial class Scenes
{
    static Texture2D Tex(string name)
    {
        Texture2D t = Blank();
        t.name = name;
        return t;
    }

    static void Round(HealthBar health, AmmoDisplay ammo, EndofRound end, BattleFieldBorderDel bounds, TeamGUI team)
    {
        health.backbar = Tex("backbar");
        health.mainbar = Tex("mainbar");
        health.mainbarbad = Tex("mainbarbad");
        health.armorbar = Tex("armorbar");
        health.blacktexture = Tex("blacktexture");
        ammo.rocketicon = Tex("rocketicon");
        ammo.lasericon = Tex("lasericon");
        ammo.flameicon = Tex("flameicon");
        ammo.bulleticon = Tex("bulleticon");
        ammo.selecticon = Tex("selecticon");
        GameObject.Find("/GUI/CrossHair").GetComponent<CrossHairDraw>().reloadingdots = new Texture[] { Tex("dot"), Tex("dotdim") };
        end.noback = Tex("noback");
        end.redback = Tex("redback");
        end.blueback = Tex("blueback");
        end.goldicon = Tex("goldicon");
        end.effect = Add<GUITexture>(end.gameObject);
        end.effect.enabled = false;

        // The team tags the gun's name badges and markers look for: a car as a teammate (its root; the local car
        // untags its own) and its main collider as an enemy.
        Transform red = end.src.redplayerPrefab, blue = end.src.playerPrefab;
        red.tag = "RedTeam";
        red.Find("Colliders/MainBoxCol").tag = "RedObjects";
        blue.tag = "BlueTeam";
        blue.Find("Colliders/MainBoxCol").tag = "BlueObjects";

        // Watching before picking a team: "Click Here to Roam" flies this bot from the spot above the battlefield.
        SpectatorController spec = Add<SpectatorController>(Obj("SpectatorController", null, new Vector3(0, 60, -100)));
        spec.botprefab = Prefab("SpectatorBot", go =>
        {
            Rigidbody body = Add<Rigidbody>(go);
            body.useGravity = false;
            body.mass = 1000;
            Add<SphereCollider>(go);
            Add<SpectatorBot>(go);
        });
        team.speccon = spec;

        // The battlefield: 500 m square around the spawns (x, z within 250), up to 300 m high, above the ground and NewIsland's sea bed.
        Vector3[] at = { new Vector3(450, 150, 0), new Vector3(-450, 150, 0), new Vector3(0, 150, 450), new Vector3(0, 150, -450), new Vector3(0, 400, 0), new Vector3(0, -230, 0) };
        Vector3[] size = { new Vector3(400, 700, 1300), new Vector3(400, 700, 1300), new Vector3(1300, 700, 400), new Vector3(1300, 700, 400), new Vector3(1300, 200, 1300), new Vector3(1300, 400, 1300) };
        for (int i = 0; i < 6; i++)
        {
            GameObject go = Box("Border" + (i + 1), bounds.transform, at[i], size[i], true);
            go.layer = IgnoreRaycast; // shots and sight lines pass through
            BattleFieldBorder border = Add<BattleFieldBorder>(go);
            border.index = i;
            border.del = bounds;
        }
    }
}
