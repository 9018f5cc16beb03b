[System.Serializable]
public class WheelSimp : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// wheelsimp sets every one of these twelve renderers without any check, so each must be
	/// assigned before it is called.
	/// </summary>
	public UnityEngine.Renderer wheel1;
	public UnityEngine.Renderer wheel2;
	public UnityEngine.Renderer wheel3;
	public UnityEngine.Renderer wheel4;
	public UnityEngine.Renderer simp1;
	public UnityEngine.Renderer simp2;
	public UnityEngine.Renderer simp3;
	public UnityEngine.Renderer simp4;
	public UnityEngine.Renderer shock1;
	public UnityEngine.Renderer shock2;
	public UnityEngine.Renderer shock3;
	public UnityEngine.Renderer shock4;
	public virtual void wheelsimp ( object t  )
	{
		// Only an argument equal to boolean true selects the simplified set; false or any other
		// value takes the else branch and restores the full wheels and shocks.
		if ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator ( t, (bool)true ) )
		{
			wheel1.enabled = false;
			wheel2.enabled = false;
			wheel3.enabled = false;
			wheel4.enabled = false;
			simp1.enabled = true;
			simp2.enabled = true;
			simp3.enabled = true;
			simp4.enabled = true;
			shock1.enabled = false;
			shock2.enabled = false;
			shock3.enabled = false;
			shock4.enabled = false;
		}
		else
		{
			wheel1.enabled = true;
			wheel2.enabled = true;
			wheel3.enabled = true;
			wheel4.enabled = true;
			simp1.enabled = false;
			simp2.enabled = false;
			simp3.enabled = false;
			simp4.enabled = false;
			shock1.enabled = true;
			shock2.enabled = true;
			shock3.enabled = true;
			shock4.enabled = true;
		}
	}
	public virtual void  Main (  ) {}
}
