/*
 * Keeps one object alive across scenes that stores persistent game state. Lives, money, owned and
 * selected models and level progress are all kept in PlayerPrefs. It also loops music and caps
 * Time.timeScale. When Steam is available it sets the UI language from the Steam game language.
 * Level loads go through LoadLevel, which always adds the in-game menu scene on top.
 */
using System.Collections.Generic;
using UnityEngine;

public class OH : MonoBehaviour
{
    public bool limitedFreeVersion;
    public ModelDesc[] models;
    public BallDesc[] balls;
    public GameObject shadowRunner;
    protected int _money;
    protected int _live;
    public AudioClipRef[] music;
    protected int _clip;
    protected AudioSource _audio;
    private int _playerModel;
    public RuntimeAnimatorController menuAvatar;
    public float maxTimeSpeed = 1f;
    public float mouseSens = 1f;
    public float mouseSensMax = 5f;
    public bool gfx = true;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. GameController reloads the first scene when it finds
    /// this null.
    /// </summary>
    public static OH oh = null;

    /// <summary>
    /// The setter writes through to PlayerPrefs. Start fills the backing field directly, so loading
    /// does not write the value back.
    /// </summary>
    public int live
    {
        get { return _live; }
        set
        {
            _live = value;
            PlayerPrefs.SetInt("_live", _live);
        }
    }

    public int money
    {
        get { return _money; }
        set
        {
            _money = value;
            PlayerPrefs.SetInt("_money", _money);
        }
    }

    public void PlayMusic()
    {
        // The index wraps around the list. The counter then moves ahead by 1 or 2, because the
        // upper bound of Random.Range for integers is exclusive. For example, from clip 0 the next
        // pick is 1 or 2.
        int index = _clip % music.Length;
        // Loads the clip by name from a Music folder under Resources.
        AudioClip clip = (AudioClip)Resources.Load("Music/" + music[index].name, typeof(AudioClip));
        _clip += Random.Range(1, 3);
        if (_audio == null)
        {
            _audio = GetComponent<AudioSource>();
        }
        _audio.clip = clip;
        _audio.Play();
    }

    private void Awake()
    {
        oh = this;
        _audio = GetComponent<AudioSource>();
    }

    private void Start()
    {
        OptionsMenu.LoadConfig();
        _live = PlayerPrefs.GetInt("_live", 0);
        _money = PlayerPrefs.GetInt("_money", 0);
        DontDestroyOnLoad(this);
        // Without Steam, the language and the first PlayMusic call are skipped; Update then starts
        // the music because nothing is playing.
        if (!SteamManager.Initialized)
        {
            return;
        }
        string language = Steamworks.SteamApps.GetCurrentGameLanguage();
        if (language == "russian")
        {
            Localization.language = "russian";
        }
        else if (language == "german")
        {
            Localization.language = "german";
        }
        else if (language == "spanish")
        {
            Localization.language = "spanish";
        }
        else if (language == "italian")
        {
            Localization.language = "italian";
        }
        else if (language == "french")
        {
            Localization.language = "french";
        }
        else if (language == "polish")
        {
            Localization.language = "polish";
        }
        else if (language == "portuguese")
        {
            Localization.language = "portuguese";
        }
        else if (language == "brazilian")
        {
            // The brazilian language also maps to portuguese, and any unlisted language falls back
            // to english.
            Localization.language = "portuguese";
        }
        else
        {
            Localization.language = "english";
        }
        PlayMusic();
    }

    private void Update()
    {
        if (Time.timeScale > maxTimeSpeed)
        {
            Time.timeScale = maxTimeSpeed;
        }
        // Plays the next track as soon as the current one ends.
        if (!_audio.isPlaying)
        {
            PlayMusic();
        }
    }

    private void OnDestroy()
    {
        oh = null;
    }

    public int maxLevel
    {
        get { return PlayerPrefs.GetInt("levelDone", 0); }
    }

    public void LevelDone(int id, float score)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("level", id);
        UnityEngine.Analytics.Analytics.CustomEvent("levelDone", eventData);
        Steamworks.SteamUserStats.SetAchievement("Level" + id);
        // Takes the maximum so that replaying an earlier level never lowers progress.
        PlayerPrefs.SetInt("levelDone", Mathf.Max(maxLevel, id));
        // GetFloat returns 0 when nothing is saved, so the first completion with a positive score
        // is stored.
        float bestScore = PlayerPrefs.GetFloat("levelScore" + id);
        if (bestScore < score)
        {
            PlayerPrefs.SetFloat("levelScore" + id, score);
        }
    }

    public bool HaveModel(int index)
    {
        // Bit i marks model i as owned. The default of 1 means model 0 is owned from the start.
        // Example: index 2 tests bit value 4.
        int mask = PlayerPrefs.GetInt("_modelmask", 1);
        if ((mask & 1 << index) == 0)
        {
            return false;
        }
        return true;
    }

    public void BuyModel(int index)
    {
        int mask = PlayerPrefs.GetInt("_modelmask", 1);
        mask |= 1 << index;
        PlayerPrefs.SetInt("_modelmask", mask);
    }

    public void UseModel(int index)
    {
        PlayerPrefs.SetInt("_model", index);
    }

    public int playerModel
    {
        // A saved value always wins; _playerModel only serves as the default when nothing has been
        // saved yet.
        get { return PlayerPrefs.GetInt("_model", _playerModel); }
        set
        {
            UseModel(value);
            _playerModel = value;
        }
    }

    public void playLevel(int index)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("level", index);
        UnityEngine.Analytics.Analytics.CustomEvent("startLevel", eventData);
        PlayMusic();
        // Only levels up to one past the highest completed level load. With maxLevel 3, level 4
        // loads and level 5 is ignored. The analytics event and music still fire either way.
        if (index > oh.maxLevel + 1)
        {
            return;
        }
        LoadLevel("Test_" + index.ToString());
    }

    public void LoadLevel(string levelname)
    {
        Application.LoadLevel(levelname);
        // Adds the in-game menu scene alongside the level.
        Application.LoadLevelAdditive("InGameMenu");
    }

    /// <summary>
    /// Price and prefab pair, used for shop entries.
    /// </summary>
    [System.Serializable]
    public class ModelDesc
    {
        public int price;
        public GameObject model;
    }

    [System.Serializable]
    public class BallDesc
    {
        public int price;
        public GameObject model;
    }
}
