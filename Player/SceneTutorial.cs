// The host's part of the tutorial in ChokePoint: "/TutorialManager" with the spots it puts its bots on, the area
// around the first enemy car (TutorialBounds), the map's pickups it hides until their step and the hoops to fly through.
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;

public static partial class Scenes
{
    static void Tutorial()
    {
        TutorialManager tman = Add<TutorialManager>(Obj("TutorialManager"));
        Transform spots = tman.transform;
        // The player starts at RedSpawn4 facing -x: the first enemy stands ahead, the one to scope at is far off,
        // the one to hit while flying is to the side; hidden bots wait far outside the play area.
        tman.positions = new[] { Obj("BotSpot1", spots, new Vector3(160, 1, 6)).transform, Obj("BotSpot2", spots, new Vector3(-60, 1, 40)).transform, Obj("BotSpot3", spots, new Vector3(120, 1, -40)).transform };
        tman.hideBotPositions = new[] { Obj("HideSpot1", spots, new Vector3(-1500, 1, 1500)).transform, Obj("HideSpot2", spots, new Vector3(-1500, 1, -1500)).transform };
        GameObject bounds = Box("TutorialBounds", null, tman.positions[0].position, new Vector3(40, 10, 40), true);
        bounds.layer = IgnoreRaycast; // the aim and the shots pass through this and the hoops' triggers
        Add<TutorialBounds>(bounds);
        tman.tutorialObjects = new[] { bounds };

        // Three hoops stacked over the edge of the first enemy's area, below the height the flying step climbs to: each a ring
        // lying flat with a trigger across it, to drop through.
        GameObject hoops = Obj("Hoops");
        for (int i = 0; i < 3; i++)
        {
            GameObject hoop = Part("Hoop" + (i + 1), hoops.transform, new Vector3(175, 80 - 25 * i, 6));
            Add<TutorialHoop>(Box("HoopTrigger", hoop.transform, Vector3.zero, new Vector3(40, 6, 40), true)).gameObject.layer = IgnoreRaycast;
        }
        GameObject.Find("LaunchRamp").transform.position += new Vector3(0, 0, 100); // out of the red lanes the tutorial starts in
        GameObject[] canisters = Host.SceneObjects().Where(go => go.name == "CanisterPrefab").ToArray();
        tman.nonTutorialObjects = new[] { GameObject.Find("HealthCrate"), GameObject.Find("CloakPickupPrefab"), GameObject.Find("WeaponPickup"), canisters[0], hoops } // the code shows 4 at its step
            .Concat(canisters.Skip(1)).ToArray();
    }

    // ChokePoint's and Sanctum's ground stands high: AIManager sends its bots up when they sink below 325 and 95
    // there, and the tutorial's climbing step asks for 430. The other built-in maps' land stands above the sea at
    // 11.5 (a car below 7.2 is in the water; NewIsland's sea bed lies below it). All the map put up is lifted that far
    // but its water.
    static void Lift(string name, GameObject[] before)
    {
        float height = name == "ChokePoint" ? 340 : name == "Sanctum" ? 110 : name == "CCWhirldScene" ? 0 : 20;
        foreach (GameObject go in Host.SceneObjects().Except(before))
            if (height > 0 && go.transform.parent == null && go.name != "Water") go.transform.position += Vector3.up * height;
    }
}
