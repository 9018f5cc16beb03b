/*
 * Holds remote input state in a static table keyed by short names. Start seeds the defaults, and
 * later messages in "name|value" form overwrite them. setKey stores "0" as false and any other
 * value as true, so "jump|1" sets jump to true. setVector parses "x,y" into a Vector2, so
 * "dPad|0.5,-1" stores (0.5, -1).
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ConduitInputReciever : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static Hashtable ht = new Hashtable();
    private CrossHairDraw cD;

    public virtual void Start()
    {
        DontDestroyOnLoad(transform.gameObject);
        ht.Add("sWep", false);
        ht.Add("uIt", false);
        ht.Add("eCar", false);
        ht.Add("jump", false);
        ht.Add("dPad", Vector2.zero);
        ht.Add("tPad", Vector2.zero);
        ht.Add("tPadAlt", Vector2.zero);
        ht.Add("tPadState", false);
    }

    public virtual void setKey(string arg)
    {
        var argArr = arg.Split("|"[0]);
        ht[argArr[0]] = (argArr[1] == "0" ? false : true);
    }

    public virtual void setVector(string arg)
    {
        var argArr = arg.Split("|"[0]);
        var v2 = new Vector2(UnityScript.Lang.UnityBuiltins.parseFloat(argArr[1].Split(","[0])[0]), UnityScript.Lang.UnityBuiltins.parseFloat(argArr[1].Split(","[0])[1]));
        ht[argArr[0]] = v2;
        // A touch-pad vector also turns off the crosshair's cursor mode and is copied into
        // tPadAlt.
        if (argArr[0] == "tPad")
        {
            CrossHairDraw.useCursor = false;
            ht["tPadAlt"] = v2;
        }
    }
}
