/*
 * Tracks whether a named menu object is shown; Open and Close keep the open flag and the active
 * state in step.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public string MenuName;

    [HideInInspector]
    public bool open;

    void OnEnable()
    {
        open = gameObject.activeSelf;
    }

    public void Open()
    {
        open = true;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        open = false;
        gameObject.SetActive(false);
    }
}
