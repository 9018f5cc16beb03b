/*
 * Serializable record of an untyped array, red-team flag, transform and object type.
 */
using UnityEngine;
using UnityScript.Lang;



[System.Serializable]
public class NetArray {
	public Array arr = new Array();
	public bool isRed;
	public Transform trans;
	public int objectType;
}
