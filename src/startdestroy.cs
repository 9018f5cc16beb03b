/*
 * Detaching the children first lets them outlive this object, which destroys itself in Awake.
 */
using UnityEngine;

[System.Serializable]
public class startdestroy : MonoBehaviour
{
	public Transform[] effects;

	public void Awake()
	{
		gameObject.SetActiveRecursively(true);

		transform.DetachChildren();

		foreach (Transform e in effects)
			e.transform.position = new Vector3(0.5f, 0.5f, 0);

		Destroy(gameObject);
	}
}
