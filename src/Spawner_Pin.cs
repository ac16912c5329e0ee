/*
 * Spawns a networked minion from MinionPrefab at this pin every ActionAmount seconds while the
 * local client owns its PhotonView. OnEnable sets the interval to 5 seconds, picks MinionBlue and
 * starts the first wait; Update calls PerformAction each frame, and SpawnMinion acts only once
 * that time has passed.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class Spawner_Pin : MonoBehaviour, IPin
{
    public float ActionAmount
    {
        get;
        set;
    }

    PhotonView owner;

    [SerializeField] float _actionAmount;

    public string MinionBlue;
    public string MinionRed;

    public string MinionPrefab;

    public Node parentNode { get => GetComponentInParent<Node>(); }

    void OnEnable()
    {
        ActionAmount = 5f;
        nextSpawnTime = Time.time + ActionAmount;
        owner = GetComponent<PhotonView>();

        MinionPrefab = MinionBlue;
    }

    private void Update()
    {
        if(owner.IsMine){
            PerformAction();
        }
    }

    float nextSpawnTime;

    public void PerformAction()
    {
        SpawnMinion();
    }

    [PunRPC]
    public void SpawnMinion()
    {
        if (Time.time > nextSpawnTime)
        {
            // Measured from the current time, so a long frame still yields at most one spawn.
            nextSpawnTime = Time.time + ActionAmount;
            PhotonNetwork.Instantiate(MinionPrefab, transform.position, Quaternion.identity);
        }
    }
}
