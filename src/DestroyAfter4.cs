using System.Collections;
using UnityEngine;

[System.Serializable]
public class DestroyAfter4 : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Destroys this object once t seconds of frame time have passed; it has to be started as a
    /// coroutine.
    /// </summary>
    public virtual System.Collections.IEnumerator StartDestroy(float t)
    {
        while (t > 0)
        {
            t -= Time.deltaTime;
            yield return null;
        }
        Destroy(gameObject);
    }
}
