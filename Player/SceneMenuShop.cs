// The Menu's store (host's part): the catalogue ShopGUI lists, the preview car's parts and paints, the
// icons and bar textures it draws with, and the Kongregate purchase script on the KongregateAPI object
// (its page callbacks name that object).
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // One category a block, entries "Name|description|stats…|price|inventory slot" in the field order
    // ShopGUI.Window reads: weapons and vehicles damage/accuracy/area/rate (speed/handling/acceleration/flying)
    // 0-10 then the base cost; items a 0-100 and a 0-10 bar then the price; epic items (premium credits)
    // and armour a 0-100 bar then the price. A price of 0 is a default item.
    static readonly string[][] Catalogue =
    {
        new[] {
            "Rocket Launcher|The standard rocket launcher.|5|6|4|5|0|3", "Plasma Blaster|The standard plasma blaster.|3|8|0|8|0|7",
            "Grenade Launcher|Lobs grenades that burst on a timer.|6|4|7|4|800|4", "Flamethrower|Burns whatever is close ahead.|7|5|2|10|1000|5",
            "Minigun|A steady stream of bullets.|4|6|0|10|1200|6", "Missile Launcher|Missiles that home in on a target.|7|9|5|3|1500|18",
            "Shotgun|A spread of pellets at short range.|8|4|3|4|900|51", "Grappling Hook|Pulls your car to what it hits.|2|7|0|3|1400|35",
            "EMP Grenade Launcher|Grenades that stun what they hit.|3|5|8|4|1800|30", "Railgun|One shot straight through.|10|10|0|2|2000|31",
            "Laser Cannon|A beam that burns through armour.|9|8|3|3|2500|33",
        },
        new[] {
            "Liberator|A mine that throws cars in the air.|60|5|300|8", "UR-12 Concussion Mine|A mine that stuns.|50|6|350|9",
            "Incapacitator|A mine that stops a car dead.|40|4|400|10", "EMP1|A mine that cuts the power.|30|8|450|11",
            "Mini Bar Mine|A small, cheap mine.|45|3|250|12", "Anti-Tank Bar Mine|The heaviest mine.|80|7|500|13",
            "Shield Item|A shield around your car.|70|0|600|25", "Boost Item|A burst of speed.|20|0|500|36",
            "Invincibility Item|No damage for a while.|100|0|800|40",
        },
        new[] {
            "Gold Plating|Gold paint.|10|15|19", "Platinum Plating|Platinum paint.|12|15|20", "Carbon Fiber Plating|A lighter body.|5|10|21",
            "Crystal Plating|Crystal paint.|8|10|22", "Camouflage Plating|Camouflage paint.|8|10|23", "Rust Plating|Rust paint.|8|5|24",
            "Melee Ramming Blade Body|Blades that hurt whoever you ram.|40|25|26", "Neon Plating|Neon paint.|8|10|32",
            "Aqua Plating|Aqua paint.|8|10|34", "Ghost Body|See-through to others.|0|30|38", "Green Ribbon Body|A green ribbon.|0|5|42",
            "Red Ribbon Body|A red ribbon.|0|5|43", "Rainbow Body|Every colour at once.|0|20|44", "Rapid Fire Body|Twice the rate of fire.|0|30|46",
            "Offroad Body|For rough ground.|10|20|47", "Glider Body|Wings for long jumps.|0|25|48",
        },
        new[] {
            "Armor 1|Light armour.|20|300|14", "Armor 2|Armour.|30|500|15", "Armor 3|Armour.|40|800|16", "Armor 4|Armour.|50|1100|17",
            "Armor 5|Armour.|60|1400|27", "Armor 6|Armour.|70|1700|28", "Armor 7|Heavy armour.|80|2000|39", "Armor 8|Shock resistant armour.|90|2400|41",
        },
        new[] {
            "Combat Car|The standard combat car.|5|5|5|5|0|49", "Sprinter|Quick off the line and in the turns.|7|8|8|5|2000|50",
            "Racer|Light and fast.|9|6|7|6|2500|37", "Devastator|Heavy and tough.|4|3|6|4|3000|52",
        },
    };

    static void MenuStore(ShopGUI shop, GameObject car)
    {
        shop.categories = new[] { "Weapons", "Items", "Epic Items", "Armor", "Vehicles" };
        shop.cat1 = Catalogue[0]; shop.cat2 = Catalogue[1]; shop.cat3 = Catalogue[2]; shop.cat4 = Catalogue[3]; shop.cat5 = Catalogue[4];
        // The preview car: its body (the paint slot), 27 more parts, and one part for each catalogue item,
        // which ShopGUI.CarPreview shows for the selected or equipped item.
        Material body = new Material(Shader.Find("Diffuse")) { name = "porsche-textured-default" };
        shop.meshes = Enumerable.Range(0, 28).Select(i => Add<MeshRenderer>(Obj(i == 0 ? "Body" : "Part" + i, car.transform))).ToArray();
        shop.meshes[0].sharedMaterial = body;
        shop.defaultblack = body;
        Material[] paints = new[] { "gold", "platinum", "carbon", "crystal", "camo", "rust", "neon", "aqua" }.Select(p => new Material(body) { name = body.name + " " + p }).ToArray();
        shop.goldmat = paints[0]; shop.platinummat = paints[1]; shop.carbonfibermat = paints[2]; shop.crystalmat = paints[3];
        shop.camomat = paints[4]; shop.rustmat = paints[5]; shop.neonmat = paints[6]; shop.aquamat = paints[7];
        shop.equippedarray = new GameObject[shop.autharraytoformat.Length];
        GameObject[][] parts = Catalogue.Select(cat => cat.Select(entry =>
        {
            string[] f = entry.Split('|');
            string name = f[0] == "Devastator" ? "_GTRCarPrefab" : f[0] == "Invincibility Item" ? "Invincibilityitem" : f[0].Contains("Plating") || f[0].Contains("Body") ? "bodykit " + f[0].ToLower() : f[0];
            GameObject part = Obj(name, car.transform);
            Add<MeshRenderer>(part);
            part.active = false;
            return shop.equippedarray[int.Parse(f[f.Length - 1])] = part;
        }).ToArray()).ToArray();
        shop.cat1obj = parts[0]; shop.cat2obj = parts[1]; shop.cat3obj = parts[2]; shop.cat4obj = parts[3]; shop.cat5obj = parts[4];
        shop.gtrinvinc = Obj("GTRInvincible", car.transform);
        shop.itemicons = shop.autharraytoformat.Select(n => (Texture)Blank()).ToArray();
        shop.hasImage = shop.greybackground = shop.toolbarBack = Blank();
        shop.bars = new Texture[] { Blank(), Blank() };
        shop.gold = new Texture[] { Blank(), Blank(), Blank(), Blank() };
        shop.lwindow = GameObject.Find("/LoginWindow").GetComponent<LoginWindow>();
        shop.authobj = GameObject.Find("/AuthGameObject").GetComponent<AuthGameObject>();
        Add<KongregateKreds>(GameObject.Find("/KongregateAPI"));
    }
}
