/*
 * Warns the player when any border flag is raised and kills them if one stays raised for 10
 * seconds. enter and exit flip one of six flags in colstates. Update counts timeleft down while
 * any flag is raised, and at zero announces the death in chat and sends outofbounds to the player.
 * OnGUI draws the warning box at GUIalpha, which eases up while warned and back down afterwards.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BattleFieldBorderDel : MonoBehaviour
{
    /// <summary>
    /// Six slots, one per index passed to enter and exit; Update warns while any is true.
    /// </summary>
    private UnityScript.Lang.Array colstates = new UnityScript.Lang.Array(new object[]{false, false, false, false, false, false});

    public GameObject chatobj;

    private bool warning;

    private float timeleft = 10;

    public GUIStyle txtstyle;

    public GUIStyle wbox;

    public GUIStyle wsym;

    public AuthGameObject authobj;

    public SpawningScript spawnobj;

    public AudioController acon;

    /// <summary>
    /// The whole seconds last shown while warned, kept so the box shows a frozen number as it fades
    /// out.
    /// </summary>
    private int temptimeleft;

    private float GUIalpha;

    public virtual void Update()
    {
        bool temp = true;
        bool temp2 = false;
        bool b = default(bool);
        IEnumerator enumerator1 = UnityRuntimeServices.GetEnumerator(colstates);
        try {
            while (enumerator1.MoveNext()) {
                b = RuntimeServices.UnboxBoolean(enumerator1.Current);
                if (b == temp) {
                    temp2 = true;
                }
            }
        } finally {
            (enumerator1 as IDisposable)?.Dispose();
        }
        if ((RuntimeServices.ToBool(temp2) ? 1 : 0) == 1) {
            if (!warning) {
                warning = true;
            }
        } else {
            if (warning) {
                warning = false;
            }
            // With every flag lowered, the countdown goes back to a full 10 seconds.
            if (timeleft != 10) {
                timeleft = 10;
            }
        }
        // Checked before the decrement, so the kill lands the frame after timeleft reaches zero.
        // If a flag is still raised, the next frame warns again and a fresh 10 s starts.
        if (timeleft <= 0) {
            timeleft = 10f;
            warning = false;
            chatobj.SendMessage("OutsideSystem", AuthGameObject.username + " was killed trying to leave the battlefield.");
            SpawningScript.playertrans.gameObject.SendMessage("outofbounds");
            GUIalpha = 0;
        }
        if (warning == temp) {
            timeleft -= Time.deltaTime;
            // Eases alpha toward 1 at rate 3 while warned, and toward 0 at the faster rate 5
            // otherwise.
            if (!(GUIalpha >= 1f)) {
                GUIalpha = Mathf.Lerp(GUIalpha, (float)1, Time.deltaTime * 3);
            }
        } else if (GUIalpha > 0) {
            GUIalpha = Mathf.Lerp(GUIalpha, (float)0, Time.deltaTime * 5);
        }
    }

    public virtual void OnGUI()
    {
        bool tempD2 = true;
        if (!AudioController.hideGUI) {
            GUI.depth = -4;
            float temp3;
            Color temp4;
            float temp5;
            Color temp6;
            // While warned the countdown is live and cached each pass, so the fade-out branch can
            // reuse the last value.
            if (warning == tempD2) {
                temp3 = GUIalpha;
                temp4 = GUI.color;
                temp4.a = temp3;
                Color tmp = (GUI.color = temp4);
                GUI.BeginGroup(new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 50), (float)400, (float)100));
                GUI.Box(new Rect((float)0, (float)0, (float)400, (float)100), "Warning: Leaving the Battlefield", wbox);
                GUI.Label(new Rect((float)110, (float)50, (float)300, (float)25), "You have " + Mathf.Round(timeleft) + " seconds to return to the battle", txtstyle);
                GUI.Box(new Rect((float)25, (float)20, (float)60, (float)60), string.Empty, wsym);
                GUI.EndGroup();
                temptimeleft = (int)Mathf.Round(timeleft);
            } else {
                if (GUIalpha > 0) {
                    temp5 = GUIalpha;
                    temp6 = GUI.color;
                    temp6.a = temp5;
                    Color tmp2 = (GUI.color = temp6);
                    GUI.BeginGroup(new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 50), (float)400, (float)100));
                    GUI.Box(new Rect((float)0, (float)0, (float)400, (float)100), "Warning: Leaving the Battlefield", wbox);
                    GUI.Label(new Rect((float)105, (float)50, (float)300, (float)25), "You have " + temptimeleft + " seconds to return to the battle", txtstyle);
                    GUI.Box(new Rect((float)25, (float)20, (float)60, (float)60), string.Empty, wsym);
                    GUI.EndGroup();
                }
            }
        }
    }

    /// <summary>
    /// Writes false back into each slot through the enumerator, because assigning to val alone
    /// would leave the array unchanged.
    /// </summary>
    public virtual void resetStates()
    {
        bool val;
        IEnumerator enumerator1 = UnityRuntimeServices.GetEnumerator(colstates);
        while (enumerator1.MoveNext()) {
            val = RuntimeServices.UnboxBoolean(enumerator1.Current);
            val = false;
            UnityRuntimeServices.Update(enumerator1, val);
        }
    }

    public virtual void enter(int i)
    {
        // Raising slot i starts the warning on the next Update.
        colstates[i] = true;
    }

    public virtual void exit(int i)
    {
        // The warning only ends once every slot has been lowered.
        colstates[i] = false;
    }

    public virtual void Main()
    {
    }
}
