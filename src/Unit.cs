/*
 * A minion that moves straight toward its destination node each frame, at speed units per second,
 * so at speed 2 and 0.1-second frames it covers 0.2 units a frame. Its stats rise through the
 * BuffStat RPC, and the GetDestination RPC takes the node nearest the unit and asks that node for
 * its next node; a null answer stops the unit.
 */
using System.Linq;
using UnityEngine;
using Photon.Pun;

public class Unit : MonoBehaviour
{
    public PhotonView PV;

    public float speed = 2;
    public float health = 10;
    public float damage = 1;

    Node destination;

    private void Awake()
    {
        PV = GetComponent<PhotonView>();
    }

    void Update()
    {
        if (destination != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination.transform.position, speed * Time.deltaTime);
        }
    }

    [PunRPC]
    void BuffStat(string stat, float amount)
    {
        // A stat name that matches no case changes nothing.
        switch (stat)
        {
            case "speed":
                speed += amount;
                break;
            case "health":
                health += amount;
                break;
            case "damage":
                damage += amount;
                break;
        }
    }

    //walk on to the next node on the path of the node we stand at
    [PunRPC]
    void GetDestination()
    {
        // First throws when no active Node exists.
        Node current = FindObjectsOfType<Node>().OrderBy(node => Vector3.Distance(transform.position, node.transform.position)).First();
        destination = current.GetNextNode(current);
    }
}
