/*
 * Draws a black full-screen texture at opacity alpha, fading it away after the scene starts; a
 * nonzero argument to startfadeout instead fades to black and loads the Menu scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FadeSceneTransition : UnityEngine.MonoBehaviour
{
	
	
	public Texture blacktexture;

	private float alpha;
	[NonSerialized]
	public static bool isfadingout;
	
	public FadeSceneTransition()
	{
		this.alpha = 1.0f;
	}


	public virtual void OnGUI()
	{
			// Lower depth draws over other GUI.
			GUI.depth = -15;	
			float temp = alpha;
				Color tempcolor = GUI.color;
			tempcolor.a = temp;
				GUI.color = tempcolor;
		 
			if(alpha != 0 )	GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), blacktexture);
		



	}

	public virtual void Start()
	{
		isfadingout = false;
		StartCoroutine(startfadeout(0));
	}
	
	public virtual IEnumerator  startfadeout ( int  i )
	{

		
		yield return new WaitForSeconds( 0.5f );
		if (i == 0) {
			while ((alpha > 0))
			{
				// Alpha falls by 2 per second, so the fade lasts about half a second after the 0.5
				// second wait.
				alpha -= (2f * Time.deltaTime);
				

				yield return null;
			}
			alpha = 0;
		}

		else
		{
			isfadingout = true;
			while ((alpha < 1f))
			{
				alpha += (2f * Time.deltaTime);
				
				yield return null;
			}
			alpha = 1f;
			Screen.showCursor = true;
			Application.LoadLevel("Menu");
		}
	}



}
