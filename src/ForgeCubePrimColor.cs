/*
 * Cycles the cube renderer's material color through colorArr, wrapping to the first entry after
 * the last, or jumps to a chosen index.
 */
using UnityEngine;

//THIS JUST CHANGES THE COLOR OF THE CUBE


[System.Serializable]
public class ForgeCubePrimColor : MonoBehaviour
{
	public int curColor;
	public Color [] colorArr = new Color[8];

	public ForgeCubePrimColor()
	{
		curColor = 6;
		
	}

	public virtual void  toggleColor()
	{
		if (curColor < (colorArr.Length - 1))
			curColor++;
		else
			curColor = 0;

		renderer.material.color = colorArr[curColor];
	}

	public virtual void setInitColor(int  c)
	{
		curColor = c;
		// c must be a valid index into colorArr.
		renderer.material.color = colorArr[c];
		
	}

	public virtual void Main()
	{
	}
}
