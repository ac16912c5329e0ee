/*
 * Turns the local player's clicks into a path target: on mouse release it raycasts into the scene,
 * finds the Node nearest the hit point, and from then on each frame asks the selection manager's
 * current node to take that node as its path. Only the client owning this PhotonView handles
 * input. Nodes are gathered once in Awake, so nodes created later are never chosen.
 */
using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public PhotonView PV;

    public float moveSpeed = 1.2f;

    LineRenderer line;

    Touch firstTouch;
    Touch lastTouch;

    Vector3 firstPos;
    Vector3 lastPos;

    Vector3 movePoint;

    public float minDist;

    [SerializeField] Node targetNode;

    [SerializeField] Node[] nodes;


    private void Awake()
    {
        PV = GetComponent<PhotonView>();
        nodes = FindObjectsOfType<Node>();
    }

    void Update()
    {
        if (!PV.IsMine)
            return;

        if (Input.touches.Length > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                firstTouch = Input.touches[0];
            }
            else if (Input.touches[0].phase == TouchPhase.Canceled || Input.touches[0].phase == TouchPhase.Ended)
            {
                // A touch release only updates movePoint; targetNode changes only on mouse
                // release.
                lastTouch = Input.touches[Input.touches.Length - 1];
                Ray ray = Camera.main.ScreenPointToRay(lastTouch.position);
                if (Physics.Raycast(ray, out RaycastHit hit))
                {
                    movePoint = hit.point;
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            firstPos = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out RaycastHit hit))
            {
                movePoint = hit.point;
            }
            // If the ray misses, the previous movePoint is used.
            targetNode = GetClosestNode(movePoint);
        }

        if (targetNode != null)
        {
            if (!targetNode.IsSelected)
            {
                // Runs every frame while a target is set; AssignNewPath leaves the path alone once
                // it holds this node.
                SelectionManager.Instance.CurrentSelection.AssignNewPath(targetNode);
            }
        }
    }

    Node GetCurrentlySelectedNode()
    {
        return SelectionManager.Instance.CurrentSelection;
    }

    Node GetClosestNode(Vector3 endSwipePos)
    {
        Node closestNode = null;
        // Reset each call, it ends as the distance to the returned node; with no nodes it stays
        // infinite and null is returned.
        minDist = Mathf.Infinity;
        foreach (Node node in nodes)
        {
            float dist = Vector3.Distance(endSwipePos, node.transform.position);
            if (dist < minDist)
            {
                closestNode = node;
                minDist = dist;
            }
        }

        return closestNode;
    }
}
