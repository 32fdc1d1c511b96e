/*
 * Plays one scripted session and prints the state after each step. It registers the scene
 * builders, seeds saved values and boots, then starts level 1 and takes coins, sets off mines,
 * dies, revives, restarts and ends two runs. Game time moves only inside Scenes.Frames. Objects
 * are reached through their static instances, which must be read again after each level load.
 */
using UnityEngine;

// The start: plays the scenes as the host, menu and player would, and prints what the game did.
public static class Program
{
    public static void Main()
    {
        // LoadLevel looks each name up in Application.scenes, so the builders must be registered
        // before the first load.
        Scenes.Register();
        // Left by an earlier run.
        PlayerPrefs.SetFloat("mouseSens", 2.5f);
        PlayerPrefs.SetInt("_money", 7);
        PlayerPrefs.SetInt("_live", 1);
        Application.LoadLevel("FirstScene");
        Scenes.Frames(2);
        OH oh = OH.oh;
        AudioSource audio = oh.GetComponent<AudioSource>();
        Print("no Steam:", Application.loadedLevelName, "money", oh.money, "lives", oh.live, "mouseSens", oh.mouseSens, audio.clip.name);
        audio.Stop();
        Time.timeScale = 4f;
        Scenes.Frames(1);
        Print("track ended:", audio.clip.name, "timeScale", Time.timeScale);
        oh.BuyModel(1);
        oh.playerModel = 1;
        Print("own model 1:", oh.HaveModel(1), "chosen", oh.playerModel);
        // The level test expects level 2 to be refused until level 1 is done.
        oh.playLevel(2);
        Print("level 2 refused:", Application.loadedLevelName);
        oh.playLevel(1);
        Scenes.Frames(1);
        GameController game = GameController.gameController;
        UIGameplay ui = UIGameplay.instance;
        Print(Application.loadedLevelName, "scene camera", (bool)GameObject.FindGameObjectWithTag("MainCamera"), game.player.name, "z", game.player.transform.position.z, "camera on it", game.cam.target == game.player.transform);
        Scenes.Frames(4);
        Scenes.RunThroughCoins(3);
        Print("0.5 s: tutorial", ui.tutorialPanel.activeSelf, "coins", game.money);
        MinaBall[] mines = Object.FindObjectsOfType<MinaBall>();
        Transform box = Scenes.Find("Box").transform;
        // Both mines hit the same box: the first carries the explosion prefab, and the second is
        // the map mine.
        Scenes.Hit(mines[0], box);
        Scenes.Hit(mines[1], box);
        Print("mines hit box: explosion", (bool)Scenes.Find("Explosion(Clone)"), "damage", box.GetComponent<Crate>().damageTaken, "push", box.GetComponent<Rigidbody>().velocity.z, "mines left", (bool)mines[0], (bool)mines[1]);

        // PlayerMove goes speed × deltaTime each frame, which is 1 unit of z at speed 8 in a 0.125
        // s frame with timeScale 1.
        Scenes.Frames(75);
        float z = game.player.transform.position.z;
        float camera = game.cam.transform.position.z;
        game.Dead(z, RestartReason.fewGold);
        // Twelve frames make the 1.5 s after which the Dead test expects the restart screen.
        Scenes.Frames(12);
        Print("death at z", z, "camera z", camera, "->", game.cam.transform.position.z, "1.5 s: restart screen", ui.restartText.text);
        game.Revive();
        game.Revive();
        Print("revive twice: z", game.player.transform.position.z, "restart screen", ui.restartPanel.activeSelf, "camera on it", game.cam.target == game.player.transform, "lives", oh.live);

        game.Restart();
        Scenes.Frames(1);
        // Restart builds a new controller, so the old reference is stale.
        game = GameController.gameController;
        GameObject coin = Scenes.Find("Coin");
        Scenes.RunThroughCoins(1);
        game.Respawn(coin, 1f);
        Scenes.Frames(8);
        Print("restart:", Application.loadedLevelName, "coin taken, 1 s: shown", coin.activeSelf);
        Cursor.lockState = CursorLockMode.Locked;
        // Five of ten coins score 0.5, under the 0.7 the end test passes; the eight coins of the
        // next run pass.
        Scenes.RunThroughCoins(5);
        End(game);
        game.Restart();
        Scenes.Frames(1);
        Scenes.RunThroughCoins(8);
        End(GameController.gameController);
    }

    private static void End(GameController game)
    {
        game.EndGame();
        Print("end,", game.money, "coins: end screen", UIGameplay.instance.endScore.text, "restart screen", UIGameplay.instance.restartText.text, "cursor", Cursor.lockState, "levelDone", OH.oh.maxLevel, "money", OH.oh.money, "run kept", ShadowRunnerRecorderScript.instance.run != null);
    }

    private static void Print(params object[] parts)
    {
        System.Console.WriteLine(string.Join(" ", parts));
    }
}
