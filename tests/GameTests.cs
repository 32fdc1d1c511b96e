/*
 * Checks the game's rules by driving it through the host's scenes and frames, then asserting on
 * positions, texts, saved values and frame timings. xUnit builds a new instance for each test, so
 * the constructor clears PlayerPrefs and reboots first. Statics such as Time.time, Time.timeScale
 * and Cursor.lockState are not reset between tests.
 */
using UnityEngine;
using Xunit;

// One class, so that the tests run one at a time.
public class GameTests
{
    public GameTests()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Boot();
    }

    private static void Boot()
    {
        // Destroying the previous OH.oh object first means nothing of it outlives this boot,
        // whether or not it was kept across loads.
        if (OH.oh)
        {
            Object.Destroy(OH.oh.gameObject);
        }
        Application.LoadLevel("FirstScene");
        Scenes.Frames(1);
    }

    private static GameController Play()
    {
        // One frame after the load gives every behaviour of the new level its Start before the
        // controller is read.
        OH.oh.playLevel(1);
        Scenes.Frames(1);
        return GameController.gameController;
    }

    [Fact]
    public void Boot_WithoutSteam_StaysOnTheFirstScene()
    {
        Assert.Equal("FirstScene", Application.loadedLevelName);
    }

    [Fact]
    public void LivesAndMoney_AreSavedAndReadBackByANewOH()
    {
        OH.oh.live = 2;
        OH.oh.money = 9;
        Boot();
        Assert.Equal(2, OH.oh.live);
        Assert.Equal(9, OH.oh.money);
    }

    [Fact]
    public void SavedOptions_AreAppliedAtStart()
    {
        PlayerPrefs.SetFloat("mouseSens", 3f);
        PlayerPrefs.SetInt("gfx", 0);
        Boot();
        Assert.Equal(3f, OH.oh.mouseSens);
        Assert.False(OH.oh.gfx);
    }

    [Fact]
    public void Music_MovesOneOrTwoTracksOn_WrappingRound()
    {
        AudioSource audio = OH.oh.GetComponent<AudioSource>();
        int track = 0;
        for (int i = 0; i < 9; i++)
        {
            audio.Stop();
            Scenes.Frames(1);
            // The digit that ends the clip name is the track index, Track0 to Track2.
            int next = audio.clip.name[^1] - '0';
            // This is the step forward mod 3: going from 2 to 0 gives (0 - 2 + 3) % 3 = 1, while
            // staying on the same track gives 0 and fails.
            Assert.InRange((next - track + 3) % 3, 1, 2);
            track = next;
        }
        Time.timeScale = 3f;
        Scenes.Frames(1);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Models_FirstIsOwned_ABoughtOneIsChosenAndSpawned()
    {
        Assert.True(OH.oh.HaveModel(0));
        OH.oh.BuyModel(1);
        OH.oh.playerModel = 1;
        Assert.True(OH.oh.HaveModel(1));
        Assert.False(OH.oh.HaveModel(2));
        // Instantiate names a copy after its source plus (Clone).
        Assert.Equal("Runner1(Clone)", Play().player.name);
    }

    [Fact]
    public void PlayLevel_LoadsOnlyUpToOnePastTheHighestDone()
    {
        OH.oh.playLevel(2);
        Assert.Equal("FirstScene", Application.loadedLevelName);
        Play();
        Assert.Equal("Test_1", Application.loadedLevelName);
        Assert.True(UIGameplay.instance);
    }

    [Fact]
    public void LevelStart_SpawnsAtTheFirstCheckpoint_ShowsTheTutorial()
    {
        GameController game = Play();
        Assert.Null(GameObject.FindGameObjectWithTag("MainCamera"));
        Assert.Equal(0f, game.player.transform.position.z);
        Assert.Same(game.player.transform, game.cam.target);
        // Counting Play's frame, four frames leave the panel hidden and the fifth shows it.
        Scenes.Frames(3);
        Assert.False(UIGameplay.instance.tutorialPanel.activeSelf);
        Scenes.Frames(1);
        Assert.True(UIGameplay.instance.tutorialPanel.activeSelf);
        // Not on a level below the last one ended.
        PlayerPrefs.SetInt("_tutorial", 2);
        // Eight frames are 1 s, well past the 0.5 s in which the tutorial appeared before.
        game.Restart();
        Scenes.Frames(8);
        Assert.False(UIGameplay.instance.tutorialPanel.activeSelf);
    }

    [Fact]
    public void Coin_RaisesMoneyAndHides()
    {
        GameController game = Play();
        GameObject coin = Scenes.Find("Coin");
        Scenes.RunThroughCoins(1);
        Assert.Equal(1, game.money);
        Assert.False(coin.activeSelf);
    }

    [Fact]
    public void EndGame_PassesAtSevenTenthsWithABall()
    {
        GameController game = Play();
        Scenes.RunThroughCoins(6);
        game.EndGame();
        // Six of ten coins score 0.60, under the 0.7 needed, so the restart screen names fewGold
        // and the recording is dropped.
        Assert.Equal("0.60 fewGold", UIGameplay.instance.restartText.text);
        Assert.Null(ShadowRunnerRecorderScript.instance.run);
        game = Play();
        Scenes.RunThroughCoins(10);
        // Even all ten coins fail when EndGame gets false, which the restart screen shows as
        // noball.
        game.EndGame(false);
        Assert.Equal("1.00 noball", UIGameplay.instance.restartText.text);
        Assert.Equal(0, OH.oh.maxLevel + OH.oh.money);
        game = Play();
        Cursor.lockState = CursorLockMode.Locked;
        Scenes.RunThroughCoins(7);
        game.EndGame();
        Scenes.Frames(1);
        Assert.Equal(0f, game.player.transform.position.z);
        Assert.Equal("0.70", UIGameplay.instance.endScore.text);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("levelScore1"));
        Assert.Equal(1, OH.oh.maxLevel);
        Assert.Equal(7, PlayerPrefs.GetInt("_money"));
        Assert.NotNull(ShadowRunnerRecorderScript.instance.run);
    }

    [Fact]
    public void LevelDone_NeverLowersProgressOrABestScore()
    {
        OH.oh.LevelDone(3, 0.9f);
        // A lower score for level 3, then an earlier level, must lower neither the progress nor
        // the best score.
        OH.oh.LevelDone(3, 0.7f);
        OH.oh.LevelDone(1, 0.8f);
        Assert.Equal(3, OH.oh.maxLevel);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("levelScore3"));
    }

    [Fact]
    public void Dead_PullsTheCameraBack_ThenShowsTheRestartScreen()
    {
        GameController game = Play();
        Scenes.RunThroughCoins(3);
        game.Dead(0f, RestartReason.fewGold);
        // Eleven frames are 1.375 s, one short of the 1.5 s at which the panel shows; a death at z
        // 0 leaves the camera at -2.
        Scenes.Frames(11);
        Assert.False(UIGameplay.instance.restartPanel.activeSelf);
        Scenes.Frames(1);
        Assert.Equal(-2f, game.cam.transform.position.z);
        Assert.Equal("0.30 fewGold", UIGameplay.instance.restartText.text);
    }

    [Fact]
    public void Revive_AtTheLastCheckpointBeforeDeath_WhileALifeIsLeft()
    {
        OH.oh.live = 2;
        GameController game = Play();
        // Checkpoints are at 0, 50 and 120, so the last one at or before z 80 is at 50.
        game.Dead(80f, RestartReason.fewGold);
        Scenes.Frames(12);
        game.Revive();
        Assert.Equal(50f, game.player.transform.position.z);
        Assert.False(UIGameplay.instance.restartPanel.activeSelf);
        Assert.Same(game.player.transform, game.cam.target);
        Assert.Equal(1, PlayerPrefs.GetInt("_live"));
        // Before the first checkpoint, the first; then no life is left.
        game.Dead(-5f, RestartReason.fewGold);
        game.Revive();
        GameObject revived = game.player;
        // With no life left, this revive changes nothing, so the player object stays the same.
        game.Revive();
        Assert.Equal(0f, revived.transform.position.z);
        Assert.Same(revived, game.player);
    }

    [Fact]
    public void Restart_LoadsTheLevelAgainWithTheMenu()
    {
        GameController game = Play();
        game.Restart();
        Scenes.Frames(1);
        Assert.Equal("Test_1", Application.loadedLevelName);
        Assert.NotSame(game, GameController.gameController);
        Assert.True(UIGameplay.instance);
    }

    [Fact]
    public void Respawn_ShowsAHiddenObjectAfterTheDelay()
    {
        GameController game = Play();
        GameObject coin = Scenes.Find("Coin");
        coin.SetActive(false);
        game.Respawn(coin, 1f);
        // Seven frames are 0.875 s, short of the 1 s delay; the eighth reaches it.
        Scenes.Frames(7);
        Assert.False(coin.activeSelf);
        Scenes.Frames(1);
        Assert.True(coin.activeSelf);
    }

    [Fact]
    public void Mine_ExplodesOnItsFirstHit_SparingThePlayerAndWhatIsOutOfReach()
    {
        GameController game = Play();
        MinaBall[] mines = Object.FindObjectsOfType<MinaBall>();
        Transform box = Scenes.Find("Box").transform;
        Rigidbody far = Scenes.Find("Coin").AddComponent<Rigidbody>();
        Rigidbody player = game.player.AddComponent<Rigidbody>();
        // At distance 0, normalized leaves the zero vector, so an Attack on the player would still
        // push it up by lift × force; a y of 0 shows the player was spared.
        game.player.transform.position = mines[0].transform.position;
        Scenes.Hit(mines[0], box);
        Scenes.Hit(mines[1], box);
        Assert.True(Scenes.Find("Explosion(Clone)"));
        Assert.Equal(10f, box.GetComponent<Crate>().damageTaken);
        // Attack adds (away + (0, lift, 0)) × force; with the box straight ahead on z, away is (0,
        // 0, 1), so this means a force of 10 with a lift of 2.
        Assert.Equal(new Vector3(0f, 20f, 10f), box.GetComponent<Rigidbody>().velocity);
        Assert.Equal(0f, far.velocity.y + player.velocity.y);
        Assert.False(mines[0]);
        // The map mine survives its hit but loses its flame.
        Assert.True(mines[1]);
        Assert.False(mines[1].flame.activeSelf);
    }
}
