/*
 * Once Steam is initialized, logs the user's Steam ID and loads the main menu; otherwise it stays
 * in this scene.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    private void Start()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        string uid;
        Steamworks.CSteamID steamId = Steamworks.SteamUser.GetSteamID();
        uid = steamId.m_SteamID.ToString();
        Debug.Log("UID:" + uid);
        Application.LoadLevel("MainMenu");
    }

    private void Update()
    {
    }
}
