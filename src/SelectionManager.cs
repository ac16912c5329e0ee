/*
 * On a frame with a fresh left press, casts a ray from the mouse position and, if the hit object
 * carries a Node, toggles the previous selection off and the hit node on, remembering it in
 * CurrentSelection. Clicking the selected node again toggles it off and then on, so it stays
 * selected.
 */
using UnityEngine;

public class SelectionManager : MonoBehaviour
{
    public static SelectionManager Instance;

    public Node CurrentSelection;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out var hit))
        {
            var node = hit.transform.GetComponent<Node>();
            if (node != null)
            {
                if (CurrentSelection != null)
                {
                    CurrentSelection.ToggleSelection(); //deselect the last one
                }
                CurrentSelection = node;
                CurrentSelection.ToggleSelection();
            }
        }
    }
}
