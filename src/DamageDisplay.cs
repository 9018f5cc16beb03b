/*
 * Shows floating damage numbers. addDamage queues a DamageObject with a random pixel offset in the
 * static uiArr, which all instances share. Update counts each entry down, fades it during its last
 * half second and removes it once alpha reaches zero. OnGUI projects each world position to the
 * screen and draws the text twice, shadow first.
 */
using System;
using UnityEngine;

// Class to represent a damage object in the game
[Serializable]
public class DamageObject
{
    public string amount;
    public Vector3 pos;
    public float displayTime;
    public float alpha;
    public Vector2 pOffset;

    public DamageObject(string amount, Vector3 pos, float displayTime, float alpha, Vector2 pOffset)
    {
        this.amount = amount;
        this.pos = pos;
        this.displayTime = displayTime;
        this.alpha = alpha;
        this.pOffset = pOffset;
    }
}

// Class that displays the text on the ui, to update the status of each object and its position
[Serializable]
public class DamageDisplay : MonoBehaviour
{
    public GUIStyle textStyle;
    public GUIStyle textShadowStyle;
    private Vector2 lSize;
    private float displayLength;
    private float offsetMult;

    public DamageDisplay()
    {
        lSize = new Vector2(100f, 40f);
        displayLength = 2f;
        offsetMult = 115f;
    }

    [NonSerialized]
    public static UnityScript.Lang.Array uiArr = new UnityScript.Lang.Array();

    public virtual void addDamage(int amnt, Vector3 pos)
    {
        // The integer overload of Random.Range excludes its maximum, so each offset runs from -25
        // to 24.
        DamageObject obj2 = new DamageObject(amnt.ToString(), pos, this.displayLength, 1f, new Vector2((float)UnityEngine.Random.Range(-25, 25), (float)UnityEngine.Random.Range(-25, 25)));
        DamageDisplay.uiArr.Add(obj2);
    }

    public virtual void Update()
    {
        for (int i = 0; i < DamageDisplay.uiArr.length; i++)
        {
            DamageObject obj2 = (DamageObject)DamageDisplay.uiArr[i];
            if (obj2.displayTime > 0.5f)
            {
                obj2.displayTime = Mathf.Max(0f, obj2.displayTime - Time.deltaTime);
            }
            else
            {
                obj2.displayTime = Mathf.Max(0f, obj2.displayTime - Time.deltaTime);
                // Alpha drops 2.5 per second, so an opaque entry fades in 0.4 seconds once
                // displayTime falls to 0.5.
                if (obj2.alpha > 0)
                {
                    obj2.alpha -= Time.deltaTime * 2.5f;
                }
                else
                {
                    DamageDisplay.uiArr.RemoveAt(i);
                }
            }
        }
    }

    public virtual void OnGUI()
    {
        for (int i = 0; i < DamageDisplay.uiArr.length; i++)
        {
            DamageObject obj2 = (DamageObject)DamageDisplay.uiArr[i];
            Vector3 vector = Camera.main.WorldToScreenPoint(obj2.pos);
            // A point behind the camera has a negative z and is not drawn.
            if (vector.z > 0f)
            {
                // Screen points grow upward while GUI rectangles grow downward, so y is flipped.
                vector.y = ((float)Screen.height) - vector.y;
                // The label rises as displayTime runs down: halfway through a 2-second display, (1
                // - 1/2) * 115 lifts it 57.5 pixels.
                Rect position = new Rect(((vector.x - (this.lSize.x / 2f)) + obj2.pOffset.x), ((vector.y - (this.lSize.y / 2f)) - ((1f - (obj2.displayTime / this.displayLength)) * this.offsetMult)) + obj2.pOffset.y, this.lSize.x, this.lSize.y);
                Color color = GUI.color;
                color.a = obj2.alpha;
                GUI.color = color;
                GUI.Label(position, obj2.amount, this.textShadowStyle);
                GUI.Label(position, obj2.amount, this.textStyle);
            }
        }
    }
}
