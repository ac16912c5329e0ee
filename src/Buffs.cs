/*
 * Buffs a unit that enters this object's trigger collider: statToBuff picks the stat name, which
 * is sent with ActionAmount in a BuffStat RPC on the unit's PhotonView to every client.
 * OnBuffEnter sends the same RPC for a unit passed in directly. The BuffStat RPC on this class
 * takes only a name and changes which stat this object buffs.
 */
using UnityEngine;
using Photon.Pun;

public class Buffs : MonoBehaviour, IPin
{
    public float ActionAmount
    {
        get => _actionAmount;
        set => _actionAmount = value;
    }

    [SerializeField] float _actionAmount;

    /// <summary>
    /// Looked up on every read by searching this object and its parents, so it gives null when no
    /// Node is above it.
    /// </summary>
    public Node parentNode { get => GetComponentInParent<Node>(); }

    [SerializeField] STATS statToBuff;

    public void PerformAction()
    {
    }

    public void OnBuffEnter(Unit unitToBuff)
    {
        switch (statToBuff)
        {
            case STATS.SPEED:
                unitToBuff.PV.RPC("BuffStat", RpcTarget.All, "speed", ActionAmount);
                break;

            case STATS.HEALTH:
                unitToBuff.PV.RPC("BuffStat", RpcTarget.All, "health", ActionAmount);
                break;

            case STATS.DAMAGE:
                unitToBuff.PV.RPC("BuffStat", RpcTarget.All, "damage", ActionAmount);
                break;

            default:
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        var unitToBuff = other.GetComponent<Unit>();
        // Colliders without a Unit are ignored; each entry sends one RPC, so a unit that leaves
        // and enters again is buffed again.
        if (unitToBuff != null)
        {
            switch (statToBuff)
            {
                case STATS.SPEED:
                    unitToBuff.PV.RPC("BuffStat", RpcTarget.All, "speed", ActionAmount);
                    break;

                case STATS.HEALTH:
                    unitToBuff.PV.RPC("BuffStat", RpcTarget.All, "health", ActionAmount);
                    break;

                case STATS.DAMAGE:
                    unitToBuff.PV.RPC("BuffStat", RpcTarget.All, "damage", ActionAmount);
                    break;

                default:
                    break;
            }
            //apply the effect to whoever enters the node it's stored on
        }
    }

    [PunRPC]
    void BuffStat(string name)
    {
        switch(name){
            case "speed":
                statToBuff = STATS.SPEED;
                print("damage up");
                break;
            case "health":
                statToBuff = STATS.HEALTH;
                print("damage up");
                break;
            case "damage":
                statToBuff = STATS.DAMAGE;
                print("damage up");
                break;
            // Matching is case-sensitive: "Speed" lands here and statToBuff keeps its previous
            // value.
            default:
                Debug.LogWarning("You passed a bad value, check spelling");
                break;
        }
    }

    enum STATS
    {
        SPEED,
        HEALTH,
        DAMAGE
    }
}
