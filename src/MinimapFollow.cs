using UnityEngine;

/// <summary>
/// The minimap camera ("/MinimapCam", tag "minimap"): SpawningScript, SpectatorController, PlayerCar_Script and
/// FPSCalculateHealth send it SetTarget; it keeps its height and holds above that target.
/// </summary>
public class MinimapFollow : MonoBehaviour
{
	public Transform target;

	public void SetTarget(Transform t)
	{
		target = t;
	}

	public void LateUpdate()
	{
		if (target)
			transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
	}
}
