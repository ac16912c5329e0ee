/*
 * Lets the owning client place a buff or spawner object on a chosen node. A node is first stored
 * in nodeToBuff, then one of the Enable methods sends an RPC to every client. Each RPC handler
 * instantiates the named networked prefab at that node and parents it there, but only on the
 * client that owns this PhotonView, while every client hides buffMenu. The node must be stored
 * before an Enable call, since the handlers read it without a null check.
 */
using UnityEngine;
using Photon.Pun;

public class BuffManager : MonoBehaviour
{
    public static BuffManager Instance;
    PhotonView pv;
    public GameObject buffMenu;

    public Node nodeToBuff;

    void Awake()
    {
        // Each Awake overwrites the static reference, so the last BuffManager to wake is the one
        // other code reaches.
        Instance = this;
        pv = GetComponent<PhotonView>();
    }

    public void AssignNodeToBuff(Node node)
    {
        nodeToBuff = node;
    }

    public void EnableSpawner()
    {
        if (pv.IsMine)
        {
            pv.RPC("RPC_Spawner", RpcTarget.All);
        }
    }

    public void EnableSpeedBuff() //Hook this up to the speed buff button
    {
        if (pv.IsMine)
        {
            pv.RPC("RPC_SpeedBuff", RpcTarget.All);
        }
    }

    public void EnableHealthBuff() //Hook this up to the health buff button
    {
        if (pv.IsMine)
        {
            pv.RPC("RPC_HealthBuff", RpcTarget.All);
        }
    }

    public void EnableDamageBuff() //Hook this up to the damage buff button
    {
        if (pv.IsMine)
        {
            pv.RPC("RPC_DamageBuff", RpcTarget.All);
        }
    }

    [PunRPC]
    void RPC_SpeedBuff()
    {
        if (pv.IsMine)
        {
            // Parenting is set only on the owning client; the string must name a prefab that
            // PhotonNetwork.Instantiate can load.
            GameObject buffGo = PhotonNetwork.Instantiate("SpeedBuff", nodeToBuff.transform.position, Quaternion.identity);
            buffGo.transform.parent = nodeToBuff.transform;
        }

        buffMenu.SetActive(false);
    }

    [PunRPC]
    void RPC_HealthBuff()
    {
        if (pv.IsMine)
        {
            GameObject buffGo = PhotonNetwork.Instantiate("HealthBuff", nodeToBuff.transform.position, Quaternion.identity);
            buffGo.transform.parent = nodeToBuff.transform;
        }

        buffMenu.SetActive(false);
    }

    [PunRPC]
    void RPC_DamageBuff()
    {
        if (pv.IsMine)
        {
            GameObject buffGo = PhotonNetwork.Instantiate("DamageBuff", nodeToBuff.transform.position, Quaternion.identity);
            buffGo.transform.parent = nodeToBuff.transform;
        }

        buffMenu.SetActive(false);
    }

    [PunRPC]
    void RPC_Spawner()
    {
        if (pv.IsMine)
        {
            GameObject buffGo = PhotonNetwork.Instantiate("Spawner", nodeToBuff.transform.position, Quaternion.identity);
            buffGo.transform.parent = nodeToBuff.transform;
        }

        buffMenu.SetActive(false);
    }
}
