/*
 * Keeps a piece at a fixed size relative to its grandparent's scale, and slides it inward so its
 * outer face stays where a 0.4-unit piece's face would be. Awake records the starting local
 * position and applies the fit once. Update repeats the same fit every frame from that stored
 * position, so rescaling the grandparent at runtime is followed without drift.
 */
using UnityEngine;

[System.Serializable]
public class ForgeCubePrimative : MonoBehaviour
{
	/// <summary>
	/// Local position before any adjustment; every offset is computed from this, never from the
	/// already-shifted position.
	/// </summary>
	Vector3 origPos;

	public ForgeCubePrimative()
	{
	}

	public virtual void  Awake()
	{
		origPos = transform.localPosition;
		Vector3 scale = transform.localScale;
		// Divides by a tenth of the grandparent's scale on x and z but by its full scale on y; for
		// example, a grandparent x scale of 20 gives 0.4 / 2 = 0.2. A grandparent transform must
		// exist.
		scale.x = (0.4f / (transform.parent.parent.transform.localScale.x / 10));
		scale.y = (0.4f / (transform.parent.parent.transform.localScale.y / 1));
		scale.z = (0.4f / (transform.parent.parent.transform.localScale.z / 10));
		transform.localScale = scale;

		Vector3 pos;
		float tmpX;
		// Non-positive origins move toward +x and positive ones toward -x, by half the shrink;
		// origPos.x 0.5 with scale 0.2 gives 0.5 - 0.1 = 0.4.
		if (origPos.x <= 0)
			tmpX = origPos.x + ((0.4f - transform.localScale.x) / 2);
		else
			tmpX = origPos.x - ((0.4f - transform.localScale.x) / 2);
		pos = transform.localPosition;
		pos.x = tmpX;
		transform.localPosition = pos;
		
		// Pieces at y = 0 keep their current y.
		if(origPos.y != 0)
		{
			float tmpY;
			if (origPos.y <= 0)
				tmpY = origPos.y + ((0.4f - transform.localScale.y) / 2);
			else
				tmpY = origPos.y - ((0.4f - transform.localScale.y) / 2);
			pos = transform.localPosition;
			pos.y = tmpY;
			transform.localPosition = pos;
		}
		
		float tmpZ;
		if (origPos.z <= 0)
			tmpZ = origPos.z + ((0.4f - transform.localScale.z) / 2);
		else
			tmpZ = origPos.z - ((0.4f - transform.localScale.z) / 2);		
		pos = transform.localPosition;
		pos.z = tmpZ;
		transform.localPosition = pos;

	}

	public virtual void  Update()
	{
		Vector3 scale = transform.localScale;
		scale.x = (0.4f / (transform.parent.parent.transform.localScale.x / 10));
		scale.y = (0.4f / (transform.parent.parent.transform.localScale.y / 1));
		scale.z = (0.4f / (transform.parent.parent.transform.localScale.z / 10));	
		transform.localScale = scale;

		Vector3 pos;
		float tmpX;
		if (origPos.x <= 0)
			tmpX = origPos.x + ((0.4f - transform.localScale.x) / 2);
		else
			tmpX = origPos.x - ((0.4f - transform.localScale.x) / 2);
		pos = transform.localPosition;
		pos.x = tmpX;
		transform.localPosition = pos;
		
		if(origPos.y != 0)
		{
			float tmpY;
			if (origPos.y <= 0)
				tmpY = origPos.y + ((0.4f - transform.localScale.y) / 2);
			else
				tmpY = origPos.y - ((0.4f - transform.localScale.y) / 2);
			pos = transform.localPosition;
			pos.y = tmpY;
			transform.localPosition = pos;
		}
		
		float tmpZ;
		if (origPos.z <= 0)
			tmpZ = origPos.z + ((0.4f - transform.localScale.z) / 2);
		else
			tmpZ = origPos.z - ((0.4f - transform.localScale.z) / 2);		
		pos = transform.localPosition;
		pos.z = tmpZ;
		transform.localPosition = pos;
	}

	public virtual void  Main()
	{
	}
}
