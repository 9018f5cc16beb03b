using System.Collections;
using UnityEngine;

[System.Serializable]
public class DestroyCasing : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Destroys its game object about 0.3 seconds after Start runs.
    /// </summary>
    public virtual System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(0.3f);
        Destroy(gameObject);
    }
}
