using UnityEngine;
using System.Collections;

/// <summary>
/// The menu's login panel (object "/LoginWindow", with "MasterServer" as a child): slides with
/// offset, fades with pubalpha, and holds the logged-in username, the day number and the daily
/// credit bonus flag.
/// </summary>
public class LoginWindow : Photon.MonoBehaviour
{
	public static string username = string.Empty;
	public static string curday = string.Empty;
	public static bool dailygold;
	public static float offset;
	public static float pubalpha;
}
