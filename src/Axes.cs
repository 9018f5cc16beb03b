/*
 * Serializable enum whose explicit values 0 to 2 name mouse axis combinations.
 */
using UnityEngine;

[System.Serializable]
public enum Axes
{
	MouseXandY = 0,
	MouseX = 1,
	MouseY = 2
} 
