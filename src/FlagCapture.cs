/*
 * Lets a player pick up and hide this team's flag. When a collider named "MainBoxCol" enters, it
 * receives FlagEnabled with this object. A yeshide call naming this flag's team broadcasts
 * hideflag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FlagCapture : Photon.MonoBehaviour
{
    public GameObject flagobj;
    public ParticleEmitter emitterobj;
    public string team = string.Empty;

    public virtual void OnTriggerEnter(Collider objenter)
    {
        if (objenter.gameObject.name == "MainBoxCol")
        {
            objenter.gameObject.SendMessage("FlagEnabled", gameObject);
        }
    }

    public virtual void yeshide(string t)
    {
        if (t == team)
        {
            // AllBuffered keeps the call stored, so players joining later also see the flag
            // hidden.
            gameObject.GetComponent<PhotonView>().RPC("hideflag", PhotonTargets.AllBuffered);
        }
    }

    [RPC]
    public virtual IEnumerator hideflag()
    {
        flagobj.SetActiveRecursively(false);
        emitterobj.emit = true;
        // Particles emit for two seconds, then stop.
        yield return new WaitForSeconds(2f);
        emitterobj.emit = false;
    }
}
