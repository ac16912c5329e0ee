using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

/// <summary>
/// Map node that one player can claim, holding a path of at most one node.
/// </summary>
public class Node : MonoBehaviour
{
    PlayerController[] players;
    public PhotonView pv;

    public List<Node> assignedPath = new List<Node>();

    public PhotonView Owner;

    public string OwnerName;

    public bool IsSelected;

    [SerializeField] GameObject pinMenu;

    Outline outline;
    GameObject selectionGraphic;

    private void Start()
    {
        pinMenu.SetActive(false);
        pv = GetComponent<PhotonView>();
        // GetComponentInChildren also searches this object, so the first MeshFilter found becomes
        // the selection graphic.
        selectionGraphic = GetComponentInChildren<MeshFilter>().gameObject;
        outline = selectionGraphic.GetComponent<Outline>();
        selectionGraphic.SetActive(false);
    }

    [PunRPC]
    public void ClaimNode(string name)
    {
        OwnerName = name;
        AssignOwner(OwnerName);
    }

    //Assign the playercontroller we want to assign to this node based off of stored string and name of player object
    void AssignOwner(string ownerName)
    {
        // Cached on first claim; PlayerControllers created later are never matched.
        if (players == null)
        {
            players = FindObjectsOfType<PlayerController>();
        }

        //for each playercontroller, if the player that has claimed this node's name is equal to playercontrollers name, the node assigns the claiming playercontroller to owner
        foreach (PlayerController player in players)
        {
            // Matches by object name; with duplicate names the last match wins, and with none
            // Owner keeps its old value.
            if (player.transform.name == OwnerName)
            {
                Owner = player.PV;
            }
        }
    }

    //called by a playerController when tapped - attemps to set up a route of desire
    [PunRPC]
    public void AssignNewPath(Node newNode)
    {
        // The same node is left untouched; any other node replaces the whole path.
        if (!assignedPath.Contains(newNode))
        {
            assignedPath.Clear();
            assignedPath.Add(newNode);
        }
    }

    void RPC_AssignPath()
    {

    }


    /// <summary>
    /// current is not used; returns the first path entry, or null when the path is empty.
    /// </summary>
    public Node GetNextNode(Node current)
    {
        if (assignedPath.Count != 0)
        {
            return assignedPath[0];
        }
        return null;
    }

    public bool CanSelect(PhotonView player)
    {
        // Unity's == treats a destroyed PhotonView as null, so its nodes become selectable again.
        return Owner == player || Owner == null; //if no one has claimed me or if they did, it was me
    }


    public void ToggleSelection()
    {
        IsSelected = !IsSelected;
        // IsSelected and the graphic are flipped separately and only stay paired if nothing else
        // changes either.
        selectionGraphic.SetActive(!selectionGraphic.activeSelf);
    }

    public void ResetSelection()
    {
        selectionGraphic.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        var unit = other.GetComponent<Unit>();
        if (unit != null)
        {
            // Fetches the view lazily in case the trigger fires before the unit assigned it.
            if (unit.PV == null)
            {
                unit.PV = unit.GetComponent<PhotonView>();
            }

            // Only the client owning the unit sends, so each arrival fires these RPCs once.
            if (unit.PV.IsMine)
            {
                unit.PV.RPC("GetDestination", RpcTarget.All);
                pv.RPC("OpenBuffMenu", RpcTarget.All);
                CheckForHidden();
            }
        }
    }

    void CheckForHidden()
    {
        UnhideOnFind hiddenNode = GetComponentInChildren<UnhideOnFind>();
        if (hiddenNode != null)
        {
            hiddenNode.GetComponent<PhotonView>().RPC("Unhide", RpcTarget.All);
        }
    }

    [PunRPC]
    void OpenBuffMenu()
    {
        // More than one child means something was parented here beyond the first child, so the
        // menu stays closed.
        if (transform.childCount > 1)
        {
            return;
        }
        BuffManager.Instance.AssignNodeToBuff(this);
        pinMenu.SetActive(true);
    }
}
