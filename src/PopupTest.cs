/*
 * Demonstrates a popup list. Start builds five entries and a style whose hover background is a 2x2
 * texture. Each OnGUI draws the popup through Popup.List, a label naming the chosen entry, and a
 * toggle.
 */
using UnityEngine;

public class PopupTest : MonoBehaviour{
	
	private bool showList = false;
	private int listEntry = 0;
	private GUIContent[] list;
	private GUIStyle listStyle;
	
	private bool picked = false;
	private bool asdf = false;
	
	public void Start(){
		list = new GUIContent[5];
		list[0] = new GUIContent("Foo");
		list[1] = new GUIContent("Bar");
		list[2] = new GUIContent("Thing1");
		list[3] = new GUIContent("Thing2");
		list[4] = new GUIContent("Thing3");
		
		listStyle = new GUIStyle();
		listStyle.normal.textColor = Color.white;
		Texture2D tex = new Texture2D(2,2);
		listStyle.hover.background = tex;
		listStyle.onHover.background = tex;
		// All four paddings are set to 4 in one chained assignment.
		listStyle.padding.left = listStyle.padding.right = listStyle.padding.top = listStyle.padding.bottom = 4;
	}
	
	public void OnGUI(){
		// picked stays true once any selection is reported, so the label keeps showing whichever
		// entry listEntry, updated by ref, points to.
		if(Popup.List(new Rect(50,100,100,20),ref showList,ref listEntry,new GUIContent("Click me!"),list,listStyle))picked = true;
		if(picked)GUI.Label(new Rect(50,70,400,20),"You picked " + list[listEntry].text + "!");
		
		asdf = GUI.Toggle(new Rect(280,85,20,20),asdf,"Raining: ");
	}
}
