using System;
using UnityEngine;

/// <summary>
/// One of the six border triggers around the battlefield: reports the local player (the car's main
/// collider or the player on foot) entering and leaving it to BattleFieldBorderDel as enter(i) and
/// exit(i).
/// </summary>
[Serializable]
public class BattleFieldBorder : MonoBehaviour
{
    public int index;

    public BattleFieldBorderDel del;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (isplayer(other))
            del.enter(index);
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (isplayer(other))
            del.exit(index);
    }

    private bool isplayer(Collider other)
    {
        return SpawningScript.playertrans != null && other.transform.root == SpawningScript.playertrans && (other.name == "MainBoxCol" || other is CharacterController);
    }
}
