/*
 * A launch-ramp trigger pushes entering rigidbodies along the ramp's local z axis in a short burst
 * that fades at the end. Cars also get extra angular drag and a disableHover message. Each entry
 * starts a coroutine, and a list of colliders already being launched keeps one body from being
 * pushed twice. That list is cleared two seconds after a burst ends.
 */
using System;
using UnityEngine;

[Serializable]
public class RampLauncher : MonoBehaviour
{
    public int power;
    /// <summary>
    /// Seconds of push left. Every launch shares it, and it resets to 1.5 after each burst.
    /// </summary>
    float counter = 1.5f;

    UnityScript.Lang.Array collist = new UnityScript.Lang.Array();

    public virtual void Awake()
    {
        // Scales the inspector value once and truncates it, so 100 becomes 60.
        this.power = ((int) (((int) power) * 0.6f));
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.attachedRigidbody != null && col.gameObject.name != "BotSpectator(Clone)")
        {
            if (col.gameObject.name.Contains("CarPrefab"))
            {
                // High angular drag stops the car spinning during launch. addForce restores 0.05
                // afterwards unless Jump is held.
                col.attachedRigidbody.angularDrag = 15;
                col.gameObject.SendMessage("disableHover");
                if (((PhotonView) col.gameObject.GetComponent(typeof(PhotonView))).isMine)
                    GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Whoosh!");
            }

            this.GetComponent<AudioSource>().PlayOneShot(this.GetComponent<AudioSource>().clip);
            StartCoroutine(this.addForce(col));
        }

        // This check sits outside the rigidbody test, so a locally owned human gets the notice
        // whether or not it has a rigidbody.
        if (col.gameObject.name == "HumanPrefab(Clone)" && ((PhotonView) col.gameObject.GetComponent(typeof(PhotonView))).isMine)
            GameObject.Find("/GUI/SubMessage").SendMessage("setMessage", "Launch ramps are only available for cars!");
    }

    public virtual System.Collections.IEnumerator addForce(Collider col)
    {
        bool hascol = false;
        
        foreach (Collider colcheck in this.collist)
        {
            if ((colcheck == col))
                hascol = true;
        }
        
        if (! hascol)
        {
            this.collist.Add(col);
            // The loop also ends if the collider is destroyed, because a destroyed Unity object
            // converts to false.
            while (!(this.counter <= 0) && (bool) col)
            {
                this.counter -= Time.deltaTime;
                // The push is full for the first second, then falls linearly to zero over the last
                // 0.5 s. For example, power 60 gives 0.51 per 60 fps frame, and half that at
                // counter 0.25.
                if (this.counter <= 0.5f)
                    col.attachedRigidbody.AddForce(
                        this.transform.TransformDirection(0, 0, power * 0.0085f * (counter / 0.5f) * Time.deltaTime * 60)
                    );
                else
                    col.attachedRigidbody.AddForce(
                        this.transform.TransformDirection(0, 0, power * 0.0085f * Time.deltaTime * 60)
                    );
                if ((Input.GetAxis("Jump") == 0) && col.gameObject.name.Contains("CarPrefab"))
                    col.attachedRigidbody.angularDrag = 15;
                yield return null;
            }

            if (col && col.gameObject.name.Contains("CarPrefab") && (Input.GetAxis("Jump") == 0))
                col.attachedRigidbody.angularDrag = 0.05f;
            this.counter = 1.5f;
            // The collider stays listed for two more seconds, so re-entering the trigger in that
            // time starts no new push.
            yield return new WaitForSeconds(2);
            this.collist.Clear();
        }
    }

}
