/*
 * Holds the fields of a network connection test: status texts, progress flags, a server port and a
 * ConnectionTesterStatus result. The constructor seeds their defaults.
 */
using UnityEngine;

public class TestConnection : Photon.MonoBehaviour
{
    /// <summary>
    /// A static, unserialized result shared by every instance, starting at -1.
    /// </summary>
    [System.NonSerialized]
    public static int result = -1;

	public string testStatus;
    public string testMessage;
    public string shouldEnableNatMessage;

    public bool doneTesting;
    public bool probingPublicIP;
    public int serverPort;

    public ConnectionTesterStatus connectionTestResult;

    public bool useNat;
    
    /// <summary>
    /// Sets defaults at construction: port 9999, the result Undetermined and the status texts to
    /// "in progress" wording.
    /// </summary>
    public TestConnection ()
    {
		testStatus = "Testing network connection capabilities.";
        testMessage = "Test in progress";
        shouldEnableNatMessage = string.Empty;

        serverPort = 9999;
        connectionTestResult = ConnectionTesterStatus.Undetermined;
    }
}
