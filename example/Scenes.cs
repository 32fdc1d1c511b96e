/*
 * Builds the three scenes the game loads and gives the host its means of driving them. Register
 * maps each scene name to a builder that Application.LoadLevel runs. Each builder makes its
 * objects through Make, which puts them in the scene so their components wake as they are added.
 * Frames, RunThroughCoins and Hit drive time and contact directly, sending the messages a
 * collision would.
 */
using UnityEngine;
using UnityEngine.UI;

// The host's part: what each scene holds, and the frames it runs.
public static class Scenes
{
    public static void Register()
    {
        Application.scenes["FirstScene"] = FirstScene;
        Application.scenes["Test_1"] = Level;
        Application.scenes["InGameMenu"] = InGameMenu;
    }

    // Frames of 1/8 s, which game time adds up exactly.
    public static void Frames(int count)
    {
        // 0.125 is a power of two, so eight frames are exactly 1 s and twelve are exactly 1.5 s.
        for (int i = 0; i < count; i++)
        {
            Time.RunFrame(0.125f);
        }
    }

    // The player runs through the first coins still standing.
    public static void RunThroughCoins(int count)
    {
        Collider runner = GameController.gameController.player.GetComponent<Collider>();
        // Only active objects are found, in scene order, so hidden coins are skipped; a count
        // above the coins left throws.
        Coin[] coins = Object.FindObjectsOfType<Coin>();
        for (int i = 0; i < count; i++)
        {
            coins[i].gameObject.SendMessage("OnTriggerEnter", runner, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void Hit(MinaBall mine, Transform target)
    {
        Collision hit = new Collision();
        hit.transform = target;
        mine.gameObject.SendMessage("OnCollisionEnter", hit, SendMessageOptions.DontRequireReceiver);
    }

    public static GameObject Find(string name)
    {
        // Gives the first active object with that name, or null; a hidden object can't be found,
        // so a coin must be looked up before it is hidden.
        return System.Array.Find(Object.FindObjectsOfType<Transform>(), item => item.gameObject.name == name)?.gameObject;
    }

    private static GameObject Make(string name, string tag = "Untagged", float z = 0f)
    {
        GameObject item = new GameObject(name);
        item.tag = tag;
        item.transform.position = new Vector3(0f, 0f, z);
        return item;
    }

    private static void FirstScene()
    {
        GameObject host = Make("OH");
        host.AddComponent<AudioSource>();
        OH oh = host.AddComponent<OH>();
        oh.music = new AudioClipRef[3];
        oh.models = new OH.ModelDesc[2];
        for (int i = 0; i < oh.music.Length; i++)
        {
            oh.music[i] = new AudioClipRef();
            oh.music[i].name = "Track" + i;
        }
        for (int i = 0; i < oh.models.Length; i++)
        {
            oh.models[i] = new OH.ModelDesc();
            // Prefab models stay out of the scene, so they get no Awake, no search finds them and
            // no load removes them; the Player tag carries over to each copy.
            oh.models[i].model = new GameObject("Runner" + i, prefab: true);
            oh.models[i].model.tag = "Player";
            oh.models[i].model.AddComponent<PlayerMove>();
            oh.models[i].model.AddComponent<Collider>();
        }
        Make("Boot").AddComponent<StartGame>();
    }

    private static void Level()
    {
        Make("Main Camera", "MainCamera");
        CameraFPS cam = Make("FPS Camera", "FPSCamera").AddComponent<CameraFPS>();
        cam.hands = Make("Hands").transform;
        cam.hands.parent = cam.transform;
        // These are made out of z order; the tests expect the start at z 0 and, after a death at
        // 80, a revive at 50.
        Make("Checkpoint", "Respawn", 50f);
        Make("Checkpoint", "Respawn", 0f);
        Make("Checkpoint", "Respawn", 120f);
        for (int i = 0; i < 10; i++)
        {
            // Ten coins, at z 5, 15, ..., 95.
            GameObject coin = Make("Coin", "Untagged", 5f + 10f * i);
            coin.AddComponent<Collider>();
            coin.AddComponent<Coin>();
        }
        Mine("Mine", 200f).explosion = new GameObject("Explosion", prefab: true);
        Mine("Map mine", 300f).isMapObject = true;
        // The box sits 5 units past the first mine on z, so a push away from that mine points
        // straight along z.
        GameObject box = Make("Box", "Untagged", 205f);
        box.AddComponent<Collider>();
        box.AddComponent<Rigidbody>();
        box.AddComponent<Crate>();
        GameObject controller = Make("GameController");
        controller.AddComponent<GameController>();
        controller.AddComponent<ShadowRunnerRecorderScript>();
    }

    private static MinaBall Mine(string name, float z)
    {
        MinaBall mine = Make(name, "Untagged", z).AddComponent<MinaBall>();
        mine.flame = Make("Flame", "Untagged", z);
        mine.flame.transform.parent = mine.transform;
        return mine;
    }

    private static void InGameMenu()
    {
        UIGameplay ui = Make("UIGameplay").AddComponent<UIGameplay>();
        ui.endPanel = Panel("End");
        ui.endScore = ui.endPanel.AddComponent<Text>();
        ui.restartPanel = Panel("Restart");
        ui.restartText = ui.restartPanel.AddComponent<Text>();
        ui.tutorialPanel = Panel("Tutorial");
        // Only the end and restart panels are listed as windows, so closeAll leaves the tutorial
        // panel as it is.
        Make("PlayUI").AddComponent<PlayUI>().windows = new GameObject[] { ui.endPanel, ui.restartPanel };
    }

    private static GameObject Panel(string name)
    {
        GameObject panel = Make(name);
        // Panels start hidden, and while inactive FindObjectsOfType and Scenes.Find skip them.
        panel.SetActive(false);
        return panel;
    }
}
