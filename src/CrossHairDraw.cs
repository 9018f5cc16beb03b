/// <summary>
/// Draws the aiming crosshair through the immediate-mode GUI and decides each frame whether the
/// system cursor should show instead. Update moves a static virtual pointer from the "tPad" entry
/// in ConduitInputReciever.ht, picks the crosshair texture from PauseObject's list and steps a
/// three-dot animation while a rocket or laser reload flag is set. OnGUI uses the mouse position
/// when useCursor is true and crossHairPos otherwise. It shows the system cursor when that point is
/// over a corner region, one of the small top buttons or the full pause overlay. Otherwise it hides
/// the cursor and draws the crosshair, with reload or charge dots under it. The static crossHairPos
/// and useCursor are shared with any other script that reads or sets them.
/// </summary>
[System.Serializable]
public class CrossHairDraw : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Screen rectangle of the crosshair in GUI coordinates (origin top-left). It is recomputed in
	/// every OnGUI pass that draws, so a value set in the inspector does not last.
	/// </summary>
	public UnityEngine.Rect position;
	public UnityEngine.Texture2D crosshairTexture;
	/// <summary>
	/// Virtual pointer in mouse-style coordinates, with y counted from the bottom. It starts at the
	/// screen centre using integer halves when the class is initialised, so an 801-pixel-wide
	/// screen gives x = 400. Update clamps it to 0..Screen.width and 0..Screen.height.
	/// </summary>
	[System.NonSerialized]
	public static UnityEngine.Vector2 crossHairPos = new UnityEngine.Vector2((float)(UnityEngine.Screen.width / 2), (float)(UnityEngine.Screen.height / 2));
	/// <summary>
	/// True means the real mouse position drives the pointer and the cursor-area tests; false means
	/// crossHairPos does. Update sets it to true whenever the mouse moves.
	/// </summary>
	[System.NonSerialized]
	public static bool useCursor = true;
	public ChatScript src;
	public AuthGameObject authobj;
	public PauseObject pobj;
	public FPMode fpmode;
	public AudioController acon;
	public FireGun firegun;
	public GunController gcon;
	public SpawningScript spwnsrc;
	public SpectatorController speccon;
	public ConduitInputReciever cInput;
	public PreloaderExplosion pex;
	/// <summary>
	/// The dot textures under the crosshair. Index 0 is the highlighted dot and index 1 the plain
	/// dot, so the array needs at least two entries. Each dot is drawn at its own texture's size.
	/// </summary>
	public UnityEngine.Texture[] reloadingdots;
	/// <summary>
	/// Countdown in seconds until the reload dots advance one step. It is only decremented while a
	/// reload flag is set.
	/// </summary>
	private float rotatedotstimer = 0.35f;
	/// <summary>
	/// Which of the three reload dots is highlighted, cycling 1, 2, 3. It goes back to 1 as soon as
	/// neither reload flag is set.
	/// </summary>
	private int dotstate = 1;
	/// <summary>
	/// Hides the system cursor at start so only the drawn crosshair shows until OnGUI decides
	/// otherwise.
	/// </summary>
	public virtual void  Start ()
	{
		UnityEngine.Screen.showCursor = false;
	}
	/// <summary>
	/// Runs once per frame before OnGUI uses the results. It updates the virtual pointer, the input
	/// mode, the crosshair texture and the reload-dot animation.
	/// </summary>
	public virtual void  Update ()
	{
		// A non-zero "tPad" value is a pending pointer move. RuntimeServices.EqualityOperator
		// compares the boxed hashtable value against a boxed Vector2.zero.
		if ( !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(ConduitInputReciever.ht[(System.Object)"tPad"], (System.Object)UnityEngine.Vector2.zero) )
		{
			UnityEngine.Vector2 tpadPos = ((UnityEngine.Vector2)ConduitInputReciever.ht[(System.Object)"tPad"]);
			// The scale works out to 9 pixels per unit horizontally (315/35) and 5 per unit
			// vertically (175/35). For example, tPad (3, -2) moves the pointer 27 right and 10
			// down, clamped so it cannot leave the screen.
			CrossHairDraw.crossHairPos.x = UnityEngine.Mathf.Clamp(CrossHairDraw.crossHairPos.x + (315f * (tpadPos.x / 35f)), 0f, (float)UnityEngine.Screen.width);
			CrossHairDraw.crossHairPos.y = UnityEngine.Mathf.Clamp(CrossHairDraw.crossHairPos.y + (175f * (tpadPos.y / 35f)), 0f, (float)UnityEngine.Screen.height);
			// Clearing the entry makes each pad value apply exactly once. Without it, the same
			// offset would be added every frame until a new value arrived.
			ConduitInputReciever.ht[(System.Object)"tPad"] = UnityEngine.Vector2.zero;
		}
		// Any mouse motion hands control back to the real mouse position.
		if ( ( UnityEngine.Input.GetAxis("Mouse X")) != 0 || ( UnityEngine.Input.GetAxis("Mouse Y")) != 0 )
			CrossHairDraw.useCursor = true;
		// Outside the "Preloader" scene, the texture is replaced every frame with the entry chosen
		// by PauseObject.chairvar. In that scene, the inspector-assigned texture stays.
		if ( UnityEngine.Application.loadedLevelName != "Preloader" )
			this.crosshairTexture = ((UnityEngine.Texture2D)(System.Object)PauseObject.chairliststat[PauseObject.chairvar]);
		// The dot animation runs only while a rocket or laser reload flag is set.
		if ( FireGun.rocketreload || FireGun.laserreload )
		{
			if ( this.rotatedotstimer <= 0f )
			{
				this.rotatedotstimer = 0.35f;
				// Advances 1 to 2, 2 to 3, and 3 back to 1. Any other value is left unchanged.
				if ( this.dotstate == 1 )
					this.dotstate = 2;
				else
					if ( this.dotstate == 2 )
						this.dotstate = 3;
					else
						if ( this.dotstate == 3 )
							this.dotstate = 1;
			}
			else
			{
				// With the 0.35 s reset, each dot stays highlighted for about 0.35 s, so a full
				// cycle of three takes about 1.05 s.
				this.rotatedotstimer -= UnityEngine.Time.deltaTime;
			}
		}
		else
		{
			// Resetting here means the next reload starts with the first dot highlighted. The
			// timer keeps whatever value it had.
			this.dotstate = 1;
		}
	}
	/// <summary>
	/// Called by Unity's immediate-mode GUI, possibly several times per frame. Any pass that
	/// reaches the drawing branch overwrites Screen.showCursor.
	/// </summary>
	public virtual void  OnGUI ()
	{
		
		if ( !AudioController.hideGUI )
		{
			// Set when the pointer is over an area that needs the real cursor. It both shows the
			// system cursor and suppresses the crosshair for this pass.
			bool cursorOnMainMenu = false;
			float chatBoundsY = 0;
			// Height of the top-left cursor region: 133 when chat is minimized, 458 (195 + 263)
			// when ChatScript.alpha is at least 0.5, otherwise 195.
			if (ChatScript.minimized == true)
			{
				chatBoundsY = 133;
			}
			else if (ChatScript.alpha >= 0.5f)
			{
				chatBoundsY = (195 + 263);
			}
			else
			{
				chatBoundsY = 195;
			}
			float chatBoundsX ;
			// Width of the same region: 35 when chat is hidden, otherwise 268.
			if (ChatScript.hide == true)
			{
				chatBoundsX = 35;
			}
			else
			{
				chatBoundsX = (5 + 263);
			}
			// The cursor-region tests are skipped in the "Preloader" scene, so only the pause
			// overlay can show the cursor there.
			if ( UnityEngine.Application.loadedLevelName != "Preloader" )
			{
				// The pointer is inside the region when x < chatBoundsX and y > Screen.height -
				// chatBoundsY, with y counted from the bottom. For example, with height 600,
				// minimized and hidden chat, a mouse at (20, 500) qualifies because 20 < 35 and
				// 500 > 467.
				if (!((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)  >= chatBoundsX) )
				{
					// Only the real mouse can trigger this region; the virtual pointer never shows
					// the system cursor here.
					if (!((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)  <= (UnityEngine.Screen.height - chatBoundsY)) && CrossHairDraw.useCursor)
					{
						cursorOnMainMenu = true;
						UnityEngine.Screen.showCursor = true;
					}
				}
				// The test only runs when an object tagged "minimap" exists and its camera is
				// enabled. It then checks the bottom-right area in mouse coordinates, where x >
				// Screen.width - 194 and y < 175.
				if ( UnityEngine.GameObject.FindWithTag("minimap") )
				{
					if (UnityEngine.GameObject.FindWithTag("minimap").camera.enabled == true)
					{
						if (!((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)  <= (UnityEngine.Screen.width - 194)) )
						{
							if (!((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)  >= 175) && CrossHairDraw.useCursor)
							{
								cursorOnMainMenu = true;
								UnityEngine.Screen.showCursor = true;
							}
						}
					}
				}
				// These rectangles are tested against the mouse-style position, whose y counts
				// from the bottom. So they cover the 20-pixel strip along the bottom edge rather
				// than the top edge of GUI space.
				UnityEngine.Rect smallbutton1 = new UnityEngine.Rect(5f, 0f, 25f, 20f);
				if ( smallbutton1.Contains((!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition )) && CrossHairDraw.useCursor)
				{
					cursorOnMainMenu = true;
					UnityEngine.Screen.showCursor = true;
				}
				UnityEngine.Rect smallbutton2 = new UnityEngine.Rect(39f, 0f, 20f, 20f);
				if ( smallbutton2.Contains((!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition )) && CrossHairDraw.useCursor)
				{
					cursorOnMainMenu = true;
					UnityEngine.Screen.showCursor = true;
				}
				UnityEngine.Rect smallbutton3 = new UnityEngine.Rect(67f, 0f, 30f, 20f);
				if ( smallbutton3.Contains((!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition )) && CrossHairDraw.useCursor)
				{
					cursorOnMainMenu = true;
					UnityEngine.Screen.showCursor = true;
				}
				// The fourth button area is checked unless PreloaderExplosion.isKong is set and
				// the game is running as a web player.
				if ( !PreloaderExplosion.isKong || !UnityEngine.Application.isWebPlayer )
				{
					UnityEngine.Rect smallbutton4 = new UnityEngine.Rect(105f, 0f, 20f, 20f);
					if ( smallbutton4.Contains((!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition )) && CrossHairDraw.useCursor)
					{
						cursorOnMainMenu = true;
						UnityEngine.Screen.showCursor = true;
					}
				}
			}
			// The pause overlay shows the cursor only when pubalpha is exactly 1 and the real
			// mouse is in use. This test runs even in the Preloader scene.
			if ( PauseObject.pubalpha == 1f && useCursor )
			{
				cursorOnMainMenu = true;
				UnityEngine.Screen.showCursor = true;
			}
			// With no cursor area hit, the system cursor is hidden. The crosshair is then drawn
			// unless SpectatorController.iscont is set, in which case nothing is drawn.
			if ( !cursorOnMainMenu )
			{
				UnityEngine.Screen.showCursor = false;
				if ( !SpectatorController.iscont )
				{
					// A negative depth places this GUI above scripts that use a higher depth, so
					// the crosshair sits on top of them.
					UnityEngine.GUI.depth = -20;
					// Converts the pointer to GUI space and centres the texture on it. For
					// example, with height 600, a 32x32 texture and the pointer at (400, 200), the
					// rect starts at (384, 384).
					this.position = new UnityEngine.Rect((((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)) - (( this.crosshairTexture.width) / 2)), (( UnityEngine.Screen.height) - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) - (( this.crosshairTexture.height) / 2), (( this.crosshairTexture.width)), (( this.crosshairTexture.height)));
					// When focusgui is set or the cursor is locked, the else branch draws the
					// crosshair at screen centre instead of at the pointer.
					if ( !FPMode.focusgui && !UnityEngine.Screen.lockCursor )
					{
						UnityEngine.GUI.DrawTexture(this.position, this.crosshairTexture);
						// Reload dots show only while a reload flag is set, ChatScript.isCar is
						// true and SpawningScript.team2 is not empty.
						if ( FireGun.rocketreload || FireGun.laserreload )
						{
							if ( ChatScript.isCar && SpawningScript.team2 != string.Empty )
							{
								// Three dots sit at x offsets -9, -4 and +1 from the pointer, with
								// their top at the crosshair's bottom edge. The dot whose position
								// matches dotstate uses texture 0, and the others use texture 1.
								if ( this.dotstate == 1 )
								{
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)) - 9), (((UnityEngine.Screen.height - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)))), (( this.reloadingdots[0].width)), (( this.reloadingdots[0].height))), this.reloadingdots[0]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)) - 4), (((UnityEngine.Screen.height - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)))), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)) + 1), (((UnityEngine.Screen.height - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)))), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
								}
								if ( this.dotstate == 2 )
								{
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)) - 9), (((UnityEngine.Screen.height - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)))), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)) - 4), (((UnityEngine.Screen.height - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)))), (( this.reloadingdots[0].width)), (( this.reloadingdots[0].height))), this.reloadingdots[0]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)) + 1), (((UnityEngine.Screen.height - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)))), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
								}
								if ( this.dotstate == 3 )
								{
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)) - 9), (((UnityEngine.Screen.height - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)))), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)) - 4), (((UnityEngine.Screen.height - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)))), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)) + 1), (((UnityEngine.Screen.height - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)))), (( this.reloadingdots[0].width)), (( this.reloadingdots[0].height))), this.reloadingdots[0]);
								}
							}
						}
						// Charge dots replace reload dots, so the two sets never draw in the same
						// pass.
						if ( !FireGun.rocketreload && !FireGun.laserreload )
						{
							if ( FireGun.isCharging == true )
							{
								// Five dots at x offsets -14, -9, -4, +1 and +6, where dot k (0 to
								// 4) is highlighted when chargeState > k. For example, chargeState
								// 2.5 highlights the first three and leaves the last two plain.
								UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)  - 14), (( UnityEngine.Screen.height) - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)),  this.reloadingdots[(FireGun.chargeState > 0f ? 0 : 1)].width,  this.reloadingdots[(FireGun.chargeState > 0f ? 0 : 1)].height), this.reloadingdots[(FireGun.chargeState > 0f ? 0 : 1)]);
								UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)  - 9), (( UnityEngine.Screen.height) - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)),  this.reloadingdots[(FireGun.chargeState > 1f ? 0 : 1)].width,  this.reloadingdots[(FireGun.chargeState > 1f ? 0 : 1)].height), this.reloadingdots[(FireGun.chargeState > 1f ? 0 : 1)]);
								UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)  - 4), (( UnityEngine.Screen.height) - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)),  this.reloadingdots[(FireGun.chargeState > 2f ? 0 : 1)].width,  this.reloadingdots[(FireGun.chargeState > 2f ? 0 : 1)].height), this.reloadingdots[(FireGun.chargeState > 2f ? 0 : 1)]);
								UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)  + 1), (( UnityEngine.Screen.height) - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)),  this.reloadingdots[(FireGun.chargeState > 3f ? 0 : 1)].width,  this.reloadingdots[(FireGun.chargeState > 3f ? 0 : 1)].height), this.reloadingdots[(FireGun.chargeState > 3f ? 0 : 1)]);
								UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.x :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).x)  + 6), (( UnityEngine.Screen.height) - (!CrossHairDraw.useCursor ? CrossHairDraw.crossHairPos.y :  (!CrossHairDraw.useCursor ?  new UnityEngine.Vector3(CrossHairDraw.crossHairPos.x, CrossHairDraw.crossHairPos.y, 0f) :UnityEngine.Input.mousePosition ).y)) + ((( this.crosshairTexture.height) / 2)),  this.reloadingdots[(FireGun.chargeState > 4f ? 0 : 1)].width,  this.reloadingdots[(FireGun.chargeState > 4f ? 0 : 1)].height), this.reloadingdots[(FireGun.chargeState > 4f ? 0 : 1)]);
							}
						}
					}
					else
					{
						// The centre comes from currentResolution when full screen and from Screen
						// width and height otherwise, so the texture is centred on that point.
						UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( !UnityEngine.Screen.fullScreen ? UnityEngine.Screen.width : UnityEngine.Screen.currentResolution.width) / 2) - (( this.crosshairTexture.width) / 2)), (( (!UnityEngine.Screen.fullScreen ? UnityEngine.Screen.height : UnityEngine.Screen.currentResolution.height) / 2) - (( this.crosshairTexture.height) / 2)), (( this.crosshairTexture.width)), (( this.crosshairTexture.height))), this.crosshairTexture);
						if ( FireGun.rocketreload || FireGun.laserreload )
						{
							if ( ChatScript.isCar && SpawningScript.team2 != string.Empty )
							{
								if ( this.dotstate == 1 )
								{
									// Same three-dot reload pattern, anchored at half of
									// Screen.width and Screen.height and placed below the centred
									// crosshair.
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) - 9), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2), (( this.reloadingdots[0].width)), (( this.reloadingdots[0].height))), this.reloadingdots[0]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) - 4), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) + 1), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
								}
								if ( this.dotstate == 2 )
								{
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) - 9), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) - 4), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2), (( this.reloadingdots[0].width)), (( this.reloadingdots[0].height))), this.reloadingdots[0]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) + 1), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
								}
								if ( this.dotstate == 3 )
								{
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) - 9), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) - 4), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2), (( this.reloadingdots[1].width)), (( this.reloadingdots[1].height))), this.reloadingdots[1]);
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) + 1), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2), (( this.reloadingdots[0].width)), (( this.reloadingdots[0].height))), this.reloadingdots[0]);
								}
							}
						}
						if ( !FireGun.rocketreload && !FireGun.laserreload )
						{
							if ( FireGun.isCharging == true )
							{
								// Same five-step charge display, with offsets taken from the
								// screen's horizontal centre.
								UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) - 14), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2),  this.reloadingdots[(FireGun.chargeState > 0f ? 0 : 1)].width,  this.reloadingdots[(FireGun.chargeState > 0f ? 0 : 1)].height), this.reloadingdots[(FireGun.chargeState > 0f ? 0 : 1)]);
								UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) - 9), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2),  this.reloadingdots[(FireGun.chargeState > 1f ? 0 : 1)].width,  this.reloadingdots[(FireGun.chargeState > 1f ? 0 : 1)].height), this.reloadingdots[(FireGun.chargeState > 1f ? 0 : 1)]);
								UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) - 4), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2),  this.reloadingdots[(FireGun.chargeState > 2f ? 0 : 1)].width,  this.reloadingdots[(FireGun.chargeState > 2f ? 0 : 1)].height), this.reloadingdots[(FireGun.chargeState > 2f ? 0 : 1)]);
								UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) + 1), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2),  this.reloadingdots[(FireGun.chargeState > 3f ? 0 : 1)].width,  this.reloadingdots[(FireGun.chargeState > 3f ? 0 : 1)].height), this.reloadingdots[(FireGun.chargeState > 3f ? 0 : 1)]);
								UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(((( UnityEngine.Screen.width) / 2) + 6), (( UnityEngine.Screen.height) / 2) + (( this.crosshairTexture.height) / 2),  this.reloadingdots[(FireGun.chargeState > 4f ? 0 : 1)].width,  this.reloadingdots[(FireGun.chargeState > 4f ? 0 : 1)].height), this.reloadingdots[(FireGun.chargeState > 4f ? 0 : 1)]);
							}
						}
					}
				}
			}
		}
		else
		{
			// While the GUI is hidden, no crosshair is drawn and the system cursor is restored if
			// it was off.
			if ( !UnityEngine.Screen.showCursor )
				UnityEngine.Screen.showCursor = true;
		}
	}
	public virtual void  Main ()
	{
	}
}
