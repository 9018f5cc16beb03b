/*
 * Runs a purchase flow through the page's Kongregate API. Once the API loads, it stores the user
 * id and token and opens a purchase for one item. When the page replies, it requests the user's
 * item list and sends back the first item's id. UserItems then passes the token, user id and item
 * id as escaped query parameters to a web endpoint and logs the response. The page callbacks
 * address an object named KongregateAPI, so this component must sit on that object to receive
 * them.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class KongregateKreds : MonoBehaviour {
	
	public string gameAuthToken;
	public string userId;

	public void OnKongregateAPILoaded(object userInfoString) {
		Debug.Log("Kongregate API loaded");
		var par = ((string)userInfoString).Split("|"[0]);
		// The id is parsed to an int and turned back into text; the payload layout is
		// "id|name|token".
		userId = ((System.Int32)UnityBuiltins.parseInt(par[0])).ToString();
		gameAuthToken = ((System.String)par[2]).ToString();
	   	Application.ExternalEval("kongregate.mtx.purchaseItems([\"creds-500\"], function(b){" +
									   "   kongregateUnitySupport.getUnityObject().SendMessage('KongregateAPI', 'WindowLoaded', b.success.toString());" +
									   "});"); 
	}
	
	/// <summary>
	/// result is the purchase callback's success flag as text.
	/// </summary>
	public void WindowLoaded(string result) {
	    Debug.Log("Result of Shop: "+result);
        Application.ExternalEval("kongregate.mtx.requestUserItemList(null, function(b){" +
                                      "   alert(b.data.length);" +
                                      "   kongregateUnitySupport.getUnityObject().SendMessage('KongregateAPI', 'UserItems', b.data[0].id.toString());" +
                                      "});");
	}
	
	public IEnumerator UserItems(string id) {
	    Debug.Log("Result of Inventory: "+id);
	    // The logged URL leaves out the real token.
	    Debug.Log("http://203.0.113.10/kredsPost.php?gauth=<hidden>&uid=" + userId + "&iid=" + id);
        var www = new WWW("http://203.0.113.10/kredsPost.php?gauth=" + WWW.EscapeURL(gameAuthToken ?? string.Empty) + "&uid=" + WWW.EscapeURL(userId ?? string.Empty) + "&iid=" + WWW.EscapeURL(id ?? string.Empty));
		// Waits until the request finishes before the body is logged.
		yield return www;
		Debug.Log(www.text);
	}
	
	public void Start() {
		Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){"
		                              + " kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded');};");
	}
}
