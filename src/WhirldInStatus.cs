/*
 * Serializable status enum with explicit values 0 to 4: idle, working, success and two error
 * kinds.
 */
using UnityEngine;

[System.Serializable]
public enum WhirldInStatus
{
	Idle = 0,
	Working = 1,
	Success = 2,
	WWWError = 3,
	SyntaxError  = 4
}
