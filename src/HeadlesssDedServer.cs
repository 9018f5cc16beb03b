/*
 * Holds the static isServerHost and serverid values plus inspector references; other scripts read
 * isServerHost to switch to headless hosting.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HeadlesssDedServer : MonoBehaviour
{
    public AuthGameObject authobj;

    public MasterServerScript mserver;

    public InitWorld iw;

    public CWFLoader cwf;

    [NonSerialized]
    public static int serverid;

    [NonSerialized]
    public static bool isServerHost;

    public PreloaderExplosion pex;

    public virtual void Main()
    {
    }
}
