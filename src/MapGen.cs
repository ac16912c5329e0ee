/*
 * Places the goal objects at map start: the client owning this PhotonView instantiates the
 * lostCity and fountain prefabs, by the names of the assigned objects, at the first two entries of
 * PossibleGoalLocations and parents each to its node. It then tells every client to deactivate the
 * children of both objects.
 */
using System.Collections.Generic;
using UnityEngine;

using Photon.Pun;

public class MapGen : MonoBehaviour
{
    PhotonView PV;

    [SerializeField] List<Node> PossibleGoalLocations = new List<Node>();

    public GameObject lostCity;
    public GameObject fountain;

    public GameObject playerOneStart;
    public GameObject playerTwoStart;

    public string lostCityName;
    public string fountainName;

    private void Start()
    {
        PV = GetComponent<PhotonView>();

        // Names are read before ConfigMap replaces these fields with the spawned instances, since
        // PhotonNetwork.Instantiate takes a prefab name.
        lostCityName = lostCity.name;
        fountainName = fountain.name;

        if (PV.IsMine)
        {
            ConfigMap();
        }
    }

    void ConfigMap()
    {
        // PossibleGoalLocations needs at least two entries.
        lostCity = PhotonNetwork.Instantiate(lostCityName, PossibleGoalLocations[0].transform.position, Quaternion.identity);
        lostCity.transform.SetParent(PossibleGoalLocations[0].transform);

        fountain = PhotonNetwork.Instantiate(fountainName, PossibleGoalLocations[1].transform.position, Quaternion.identity);
        fountain.transform.SetParent(PossibleGoalLocations[1].transform);

        PV.RPC("HideNodes", RpcTarget.All, false);
        //after spawning nodes disable nodes
    }

    [PunRPC]
    void HideNodes(bool status)
    {
        foreach (Transform node in lostCity.transform)
        {
            node.gameObject.SetActive(status);
        }
        foreach (Transform node in fountain.transform)
        {
            node.gameObject.SetActive(status);
        }

    }
}
