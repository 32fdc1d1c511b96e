/*
 * The last PlayUI woken is reachable as PlayUI.ui; closeAll hides every window in its list.
 */
using UnityEngine;

public class PlayUI : MonoBehaviour
{
    public static PlayUI ui;
    public GameObject[] windows;

    private void Awake()
    {
        ui = this;
    }

    public void closeAll()
    {
        for (int i = 0; i < windows.Length; i++)
        {
            windows[i].SetActive(false);
        }
    }
}
