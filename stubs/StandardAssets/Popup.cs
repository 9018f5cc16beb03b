// Stand-in for the popular immediate-mode popup list script (Popup.List): a button that opens a list of
// entries below it; picking an entry selects it and closes the list.
using UnityEngine;

public static class Popup
{
    public static bool List(Rect position, ref bool showList, ref int listEntry, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
    {
        return List(position, ref showList, ref listEntry, buttonContent, listContent, new GUIStyle(), new GUIStyle(), listStyle);
    }

    // While open, the entries are drawn before the button, so a click on a text shown by both picks the entry.
    public static bool List(Rect position, ref bool showList, ref int listEntry, GUIContent buttonContent, GUIContent[] listContent,
        GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
    {
        bool picked = false;
        if (showList)
        {
            Rect box = new Rect(position.x, position.y + position.height, position.width, position.height * listContent.Length);
            GUI.Box(box, "", boxStyle);
            for (int i = 0; i < listContent.Length; i++)
            {
                Rect entry = new Rect(box.x, box.y + i * position.height, box.width, position.height);
                if (GUI.Button(entry, listContent[i], listStyle) && !picked)
                {
                    listEntry = i;
                    picked = true;
                }
            }
        }
        if (GUI.Button(position, buttonContent, buttonStyle) && !picked) showList = !showList;
        if (picked) showList = false;
        return picked;
    }
}
