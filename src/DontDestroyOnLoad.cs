/*
 * Awake stores the object name's pipe-separated segments, joined in reverse order, in static
 * hitcollider; for example, "a|b|c" gives "cba".
 */
using UnityEngine;

[System.Serializable]
public class DontDestroyOnLoad : MonoBehaviour {
	public void Awake() {
	string x = gameObject.name;
	string[] splitStr = x.Split('|');
	string addstr = string.Empty;
	for (int i = splitStr.Length-1; i > -1; i--) {
		addstr = addstr+splitStr[i];
	}
	hitcollider = addstr;
	}
	
	public static string hitcollider;
}
