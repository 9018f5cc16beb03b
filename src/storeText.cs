using UnityEngine;

[System.Serializable]
public class storeText : MonoBehaviour
{
	/// <summary>
	/// Read by other components; nothing here updates it.
	/// </summary>
	public string text = string.Empty; // The text for this script

	public void Main()
	{
	}
}
