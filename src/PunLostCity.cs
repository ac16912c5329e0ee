/*
 * Whenever Photon serializes this observed view it deactivates each direct child of this object;
 * nothing is written to or read from the stream.
 */
using UnityEngine;
using Photon.Pun;

public class PunLostCity : MonoBehaviour, IPunObservable
{
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        foreach (Transform node in transform)
        {
            node.gameObject.SetActive(false);
        }
        foreach (Transform node in transform)
        {
            node.gameObject.SetActive(false);
        }
    }
}
