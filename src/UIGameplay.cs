/*
 * Fills and shows the end or restart panel. The score gets two decimals, and the restart text adds
 * the reason's name, so 0.6 with fewGold reads "0.60 fewGold".
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameplay : MonoBehaviour
{
    public static UIGameplay instance;
    public GameObject endPanel;
    public Text endScore;
    public GameObject restartPanel;
    public Text restartText;
    public GameObject tutorialPanel;

    private void Awake()
    {
        instance = this;
    }

    public void ShowEndGame(float score)
    {
        endScore.text = score.ToString("0.00");
        endPanel.SetActive(true);
    }

    public void ShowRestartGame(float score, RestartReason reason)
    {
        restartText.text = score.ToString("0.00") + " " + reason;
        restartPanel.SetActive(true);
    }
}
