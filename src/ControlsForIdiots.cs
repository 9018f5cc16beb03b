/*
 * Draws a centered help window over a dimmed screen, listing each label in ctrlarray beside the
 * description at the same index in descarray. While timeleft counts down, the close button stays
 * disabled. Once it is pressed, the code stores a preference value and starts fadeOut, which
 * lowers alpha and then deactivates the object. fadein raises alpha to full in about half a
 * second.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ControlsForIdiots : UnityEngine.MonoBehaviour
{
    public GUIStyle overlay;
    public GUIStyle mainwin;
    public GUIStyle buttontex;
    public GUIStyle labeltxt;
    public GUIStyle boldtxt;
    public GUIStyle normtxt;

    // GUI Stuff
    public UnityScript.Lang.Array ctrlarray;
    public UnityScript.Lang.Array descarray;
    private float timeleft;
    private float alpha;

    public ControlsForIdiots()
    {
        // Both arrays are read by the same index in OnGUI, so they must keep the same length and
        // order.
        ctrlarray = new UnityScript.Lang.Array(new object[] { "Driving:", "Flying/Hovering:", "Switch Weapons:", "Scope (aim):", "Brake" });
        descarray = new UnityScript.Lang.Array(new object[] { "WASD or Arrow Keys", "Space (double-tap to lock)", "Numbers 1 and 2", "Shift (double-tap to lock)", "Control" });
        timeleft = 5f;
    }

    public virtual void Awake()
    {
        // This overrides the constructor's 5-second countdown and hides the object, so the window
        // starts inactive.
        timeleft = 0;
        gameObject.active = false;
    }

    public virtual void OnGUI()
    {
        int num;
        string item;
        System.Collections.IEnumerator enumerator;
        // A negative depth places this window above GUI drawn at a higher depth.
        GUI.depth = -10;
        Color color = GUI.color;
        // The alpha set by the fade coroutines applies to every control drawn after this, the
        // overlay included.
        color.a = this.alpha;
        GUI.color = color;
        GUI.Box(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), string.Empty, this.overlay);
        // The 320 by 250 group is shifted by half its size from the screen center; on a 1280 by
        // 720 screen its corner is at 480, 235.
        GUI.BeginGroup(new Rect((float)((Screen.width / 2) - 160), (float)((Screen.height / 2) - 125), 320f, 250f));
        GUI.Box(new Rect(0f, 0f, 320f, 250f), "Game Controls", this.mainwin);
        GUI.Label(new Rect(25f, 35f, 250f, 35f), "Listed below are the basic controls for Carbon Combat", this.labeltxt);
        num = 0;
        for (enumerator = UnityRuntimeServices.GetEnumerator(this.ctrlarray); enumerator.MoveNext(); num++)
        {
            item = (string)enumerator.Current;
            GUI.Label(new Rect(23f, 70 + (25 * num), 100f, 25f), item, this.boldtxt);
            GUI.Label(new Rect(143f, 70 + (25 * num), 150f, 25f), (string)this.descarray[num], this.normtxt);
        }
        if (this.timeleft > 0f)
        {
            GUI.enabled = false;
            // The disabled label shows the remaining time rounded, so 3.4 seconds appears as 3.
            GUI.Button(new Rect(175f, 205f, 120f, 25f), "Close Window (" + Mathf.Round(this.timeleft) + ")", this.buttontex);
        }
        else
        {
            GUI.enabled = true;
            if (GUI.Button(new Rect(195f, 205f, 100f, 25f), "Close Window", this.buttontex))
            {
                PlayerPrefs.SetFloat("controlwindow", 999f);
                this.StartCoroutine(this.fadeOut());
            }
        }
        GUI.EndGroup();
    }

    public virtual System.Collections.IEnumerator fadeOut()
    {
        while (this.alpha > 0f)
        {
            // At 4 per second, a fade from full alpha takes about a quarter of a second.
            this.alpha -= 4f * Time.deltaTime;
            yield return null;
        }
        this.alpha = 0f;
        gameObject.active = false;
    }

    public virtual System.Collections.IEnumerator fadein()
    {
        while (this.alpha < 1f)
        {
            this.alpha += 2f * Time.deltaTime;
            yield return null;
        }
        this.alpha = 1f;
    }

    public virtual void Update()
    {
        if (this.timeleft > 0f)
        {
            this.timeleft -= Time.deltaTime;
        }
        else
        {
            this.timeleft = 0f;
        }
    }
}
