/*
 * On each left click, raycasts from the mouse through the main camera and, if the hit object has a
 * Node, tries to claim it for this client's PhotonView.
 */
using UnityEngine;
using System.Linq;
using Photon.Pun;

public class Clicker : MonoBehaviour
{
    public static Clicker Instance;
    PhotonView PV;

    private void Start() {
        Instance = this;
        PV = GetComponent<PhotonView>();
    }

    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(ray, out var hit))
            {
                var node = hit.transform.GetComponent<Node>();
                if (node != null)
                {
                    OnClicked(node);
                }
            }
        }
    }

    public void OnClicked(Node node)
    {
        // Selectable when unowned or owned by this PhotonView; the claim sends this object's name,
        // which Node matches against player object names, before the buff menu opens on every
        // client.
        if (node.CanSelect(PV))
        {
            node.pv.RPC("ClaimNode", RpcTarget.All, PV.name);
            node.pv.RPC("OpenBuffMenu", RpcTarget.All);
        }
        else
        {
            print("that node is already owned");
        }
    }
}
