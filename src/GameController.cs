/*
 * Runs one level. Awake picks the player prefab from the model chosen in OH. Start spawns the
 * player at the respawn point with the lowest z and counts the level's coins. EndGame and Dead end
 * the run with a score equal to collected money divided by that coin count. Revive rebuilds the
 * player near the distance recorded by Dead and spends one life. The fields cam, playerScript,
 * _dist and _initialCoins are shared across these paths, so Start's spawn must run before any of
 * the others.
 */
using System.Collections;
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so other scripts can only reach this instance through it once Start has
    /// run.
    /// </summary>
    public static GameController gameController;
    public BallType ballType;
    private GameObject playerPrefab;
    [System.NonSerialized]
    public CameraFPS cam;
    private bool playerMoving;
    [System.NonSerialized]
    public PlayerMove playerScript;
    /// <summary>
    /// Number of Coin objects found in Start; it is the denominator of every score.
    /// </summary>
    protected int _initialCoins;
    protected GameObject _tutorialGO;
    /// <summary>
    /// Distance passed to Dead; Revive respawns at or behind it. A failed EndGame resets it to 0.
    /// </summary>
    protected float _dist;
    protected int _money;
    public float stopDieTime = 2f;

    public void EndGame(bool isBall = true)
    {
        // The scene name must be "Test_" followed by an integer. For example, "Test_12" gives 12.
        // Other names make Substring or int.Parse throw.
        int level = int.Parse(Application.loadedLevelName.Substring("Test_".Length));
        // Start compares this stored level with the current one and shows the tutorial only when
        // the stored value is not greater.
        PlayerPrefs.SetInt("_tutorial", level);
        // Example: 7 of 10 coins gives 0.7, which passes the check below; 6 of 10 gives 0.6, which
        // fails.
        float score = (float)money / _initialCoins;
        playerMoving = false;
        ShadowRunnerRecorderScript.instance.FinishRecording(true);
        cam.target = null;
        if (_tutorialGO)
        {
            _tutorialGO.SetActive(false);
        }
        playerScript.StopTheWheels();
        RestartReason reason = RestartReason.fewGold;
        // isBall defaults to true, so the no-ball reason only applies when a caller passes false
        // and the player holds no ball.
        bool hasBall = playerScript.hasBall || isBall;
        if (!hasBall)
        {
            reason = RestartReason.noball;
        }
        if (cam && cam.hands)
        {
            cam.hands.gameObject.SetActive(false);
        }
        // Failure path: the restart panel is shown, no level progress is saved and the run's money
        // is not added to OH.
        if (score < 0.7f || !hasBall)
        {
            _dist = 0f;
            ShadowRunnerRecorderScript.instance.FinishRecording(false);
            UIGameplay.instance.ShowRestartGame(score, reason);
            return;
        }
        ShadowRunnerRecorderScript.instance.FinishRecording(true);
        // Frees the cursor so the end panel can be clicked.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        UIGameplay.instance.ShowEndGame(score);
        OH.oh.LevelDone(level, score);
        OH.oh.money += money;
    }

    private void Awake()
    {
        Time.timeScale = 1f;
        // When OH is missing the first scene is loaded, but Awake keeps running, so the code below
        // checks OH.oh again.
        if (OH.oh == null)
        {
            Application.LoadLevel("FirstScene");
        }
        GameObject.FindGameObjectWithTag("MainCamera").SetActive(false);
        // If the saved model index is out of range, playerPrefab stays unset.
        if (OH.oh && OH.oh.models != null && OH.oh.models.Length > OH.oh.playerModel)
        {
            playerPrefab = OH.oh.models[OH.oh.playerModel].model;
        }
    }

    public GameObject player
    {
        get { return playerScript.gameObject; }
    }

    private void Start()
    {
        gameController = this;
        int level = int.Parse(Application.loadedLevelName.Substring("Test_".Length));
        int tutorialLevel = PlayerPrefs.GetInt("_tutorial", 0);
        if (tutorialLevel <= level)
        {
            Invoke("StartTutorial", 0.5f);
        }
        // If the scene already contains a Player, the method returns here, and cam, playerScript
        // and _initialCoins are not assigned.
        GameObject existingPlayer = GameObject.FindGameObjectWithTag("Player");
        if (existingPlayer)
        {
            return;
        }
        GameObject[] respawns = GameObject.FindGameObjectsWithTag("Respawn");
        // Ascending z order, so element 0 is the level start.
        System.Array.Sort(respawns, Compare);
        Transform spawnPoint = respawns[0].transform;
        cam = GameObject.FindGameObjectWithTag("FPSCamera").GetComponentInChildren<CameraFPS>();
        GameObject playerObject = Instantiate(playerPrefab, spawnPoint.position, spawnPoint.rotation);
        playerScript = playerObject.GetComponentInChildren<PlayerMove>();
        playerMoving = true;
        cam.target = playerObject.transform;
        Coin[] coins = FindObjectsOfType<Coin>();
        _initialCoins = coins.Length;
    }

    private void StartTutorial()
    {
        _tutorialGO = UIGameplay.instance.tutorialPanel;
        _tutorialGO.SetActive(true);
    }

    private void Update()
    {
        if (Time.timeScale > OH.oh.maxTimeSpeed)
        {
            Time.timeScale = OH.oh.maxTimeSpeed;
        }
    }

    public void Dead(float dist, RestartReason reason)
    {
        _dist = dist;
        playerMoving = false;
        if (_tutorialGO)
        {
            _tutorialGO.SetActive(false);
        }
        // Moves the camera back 2 units along its view direction.
        cam.transform.position = cam.transform.position - cam.transform.forward * 2f;
        StartCoroutine(_Dead(reason));
    }

    public IEnumerator _Dead(RestartReason reason)
    {
        cam.Dead();
        // The score uses money as it stands after the 1.5 second wait.
        yield return new WaitForSeconds(1.5f);
        UIGameplay.instance.ShowRestartGame((float)money / _initialCoins, reason);
    }

    public void Restart()
    {
        OH.oh.LoadLevel(Application.loadedLevelName);
    }

    private int Compare(GameObject x, GameObject y)
    {
        return x.transform.position.z.CompareTo(y.transform.position.z);
    }

    public void Revive()
    {
        if (OH.oh.live <= 0)
        {
            return;
        }
        GameObject[] respawns = GameObject.FindGameObjectsWithTag("Respawn");
        System.Array.Sort(respawns, Compare);
        Transform spawnPoint = null;
        // Keeps the last respawn whose z does not exceed _dist. Example: respawns at z 0, 50 and
        // 100 with _dist 70 gives 50. If even the first is beyond _dist, the check below falls
        // back to it.
        for (int i = 0; i < respawns.Length; i++)
        {
            if (respawns[i].transform.position.z > _dist)
            {
                break;
            }
            spawnPoint = respawns[i].transform;
        }
        if (spawnPoint == null)
        {
            spawnPoint = respawns[0].transform;
        }
        GameObject playerObject = Instantiate(playerPrefab, spawnPoint.position, spawnPoint.rotation);
        playerScript = playerObject.GetComponentInChildren<PlayerMove>();
        playerMoving = true;
        PlayUI.ui.closeAll();
        cam.target = playerObject.transform;
        // The OH.live setter also writes the new count to PlayerPrefs.
        OH.oh.live--;
    }

    public int money
    {
        get { return _money; }
        set { _money = value; }
    }

    public void Respawn(GameObject gameObject, float delay)
    {
        // The coroutine runs on this controller, so it can reactivate an object that is inactive,
        // which could not run a coroutine of its own.
        StartCoroutine(_Respawn(gameObject, delay));
    }

    private IEnumerator _Respawn(GameObject gameObject, float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(true);
    }
}
