/*
 * An Unhide RPC on this object activates each of its direct children.
 */
using UnityEngine;
using Photon.Pun;

public class UnhideOnFind : MonoBehaviour
{
    [PunRPC]
    void Unhide()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }
}
