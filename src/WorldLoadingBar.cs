/// <summary>
/// Shows a centred loading box with a progress bar while a level streams in or an external world
/// downloads, then fades it and the screen before asking levelloader to load the level. OnGUI picks
/// a level index from MasterServerScript.curworld and reads progress from Unity's stream or from
/// WhirldIn.progress. It draws a smoothed bar and, the first time progress reaches 100, starts
/// startloading. startloading runs fadein, waits, then runs fadeOut, which ends by sending
/// "LoadLevel". Awake disables the component, so OnGUI only runs once something enables it.
/// </summary>
[System.Serializable]
public class WorldLoadingBar : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUIStyle backgroundimage;
	public UnityEngine.GUIStyle barimage;
	public UnityEngine.GUIStyle underbarimage;
	private float barwidth = 250f;
	private float loadper;
	public UnityEngine.GameObject levelloader;
	private float alpha;
	private bool onceonly;
	public UnityEngine.Texture fadeouttex;
	public float alpha2;
	public AuthGameObject authobj;
	public WhirldIn win;
	public MasterServerScript mserver;
	private float loadperLerp;
	private int a;
	public virtual void Awake (  )
	{
		enabled = false;
	}
	public virtual void OnGUI (  )
	{
		bool antibuggingswitch = true;
		UnityEngine.GUI.depth = 0;
		string lerper;
		UnityEngine.Color barColor = UnityEngine.GUI.@color;
		barColor.a = alpha;
		UnityEngine.GUI.@color = barColor;
		UnityEngine.GUI.BeginGroup ( new UnityEngine.Rect ( (float)(UnityEngine.Screen.width / 2 - 144), (float)(UnityEngine.Screen.height / 2 - 38), (float)288, (float)76 ) );
		a = default(int);
		// Worlds 0 to 5 map to level indices 5, 6, 7, 3, 8 and 4, so curworld 3 gives level 3. Any
		// other value leaves a at 0.
		if ( MasterServerScript.curworld == 0 )
		{
			a = 5;
		}
		if ( MasterServerScript.curworld == 1 )
		{
			a = 6;
		}
		if ( MasterServerScript.curworld == 2 )
		{
			a = 7;
		}
		if ( MasterServerScript.curworld == 3 )
		{
			a = 3;
		}
		if ( MasterServerScript.curworld == 4 )
		{
			a = 8;
		}
		if ( MasterServerScript.curworld == 5 )
		{
			a = 4;
		}
		if ( AuthGameObject.whirldurl == string.Empty )
		{
			loadper = UnityEngine.Application.GetStreamProgressForLevel ( a );
		}
		else
		{
			loadper = WhirldIn.progress;
		}
		// Each frame moves the smoothed value 1.5×deltaTime of the remaining gap. At 60 fps,
		// starting from 0 toward 1, that is about 0.025, giving a bar about 6.25 pixels wide.
		barwidth = (float)(250 * UnityEngine.Mathf.Lerp ( loadperLerp, loadper, (float)(1.5f * UnityEngine.Time.deltaTime) ));
		loadperLerp = UnityEngine.Mathf.Lerp ( loadperLerp, loadper, (float)(1.5f * UnityEngine.Time.deltaTime) );
		// Scaling happens after the bar is sized, so the bar uses 0–1 while the label and the
		// check below use percent. For example, 0.5 becomes 50.
		loadper = (float)(loadper * 100);
		// Requires progress of exactly 100 and a loadable level a, even on the WhirldIn path.
		// onceonly keeps startloading from starting again on later frames.
		if ( UnityEngine.Application.CanStreamedLevelBeLoaded ( a ) == antibuggingswitch && !onceonly && loadper == 100 )
		{
			onceonly = true;
			StartCoroutine_Auto ( startloading (  ) );
		}
		lerper = ((string)(Boo.Lang.Runtime.RuntimeServices.Coerce ( Boo.Lang.Runtime.RuntimeServices.op_Addition ( Boo.Lang.Runtime.RuntimeServices.op_Addition ( "Loading Map - ", (object)loadper ), "%" ), typeof(string) )));
		UnityEngine.GUI.Box ( new UnityEngine.Rect ( (float)0, (float)0, (float)288, (float)76 ), lerper, backgroundimage );
		UnityEngine.GUI.Box ( new UnityEngine.Rect ( 18.5f, 35f, (float)250, (float)20 ), string.Empty, underbarimage );
		UnityEngine.GUI.Box ( new UnityEngine.Rect ( 18.5f, 35f, barwidth, (float)20 ), string.Empty, barimage );
		UnityEngine.GUI.EndGroup (  );
		if ( !( alpha2 <= 0 ) )
		{
			UnityEngine.GUI.depth = -11;
		}
		UnityEngine.Color fadeColor = UnityEngine.GUI.@color;
		fadeColor.a = alpha2;
		UnityEngine.GUI.@color = fadeColor;
		UnityEngine.GUI.DrawTexture ( new UnityEngine.Rect ( (float)0, (float)0, (float)UnityEngine.Screen.width, (float)UnityEngine.Screen.height ), fadeouttex );
	}
	public virtual System.Collections.IEnumerator  startloading (  )
	{
		StartCoroutine_Auto ( fadein (  ) );
		// fadein raises alpha at 2 per second, about 0.5 s, so the box stays fully opaque for
		// roughly 1 s before fadeOut.
		yield return new UnityEngine.WaitForSeconds ( 1.5f );
		StartCoroutine_Auto ( fadeOut (  ) );
	}
	public virtual System.Collections.IEnumerator fadein (  )
	{
		while ( alpha < 1f )
		{
			alpha += 2 * UnityEngine.Time.deltaTime;
			yield return null;
		}
		alpha = 1f;
	}
	public virtual System.Collections.IEnumerator fadeOut (  )
	{
		while ( alpha > 0 )
		{
			// alpha falls at 4 per second, about 0.25 s. After a 0.35 s pause, alpha2 rises over
			// about 0.5 s to cover the screen.
			alpha -= 4 * UnityEngine.Time.deltaTime;
			yield return null;
		}
		alpha = 0;
		yield return new UnityEngine.WaitForSeconds ( 0.35f );
		while ( alpha2 < 1f )
		{
			alpha2 += 2 * UnityEngine.Time.deltaTime;
			yield return null;
		}
		alpha2 = 1f;
		// Sent only once the screen is fully covered. LoadLevel here handles it if levelloader
		// carries this component.
		levelloader.SendMessage ( "LoadLevel" );
	}
	// The "LoadLevel" receiver: loads the level index picked from the world in OnGUI.
	public virtual void LoadLevel (  )
	{
		UnityEngine.Application.LoadLevel ( a );
	}
	public virtual void  Main (  ) {}
}
