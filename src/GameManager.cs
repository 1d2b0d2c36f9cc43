using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The start of the game and the player's profile. Lives in the Logo scene; the first instance
/// keeps Access and survives scene loads.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum Difficult
    {
        Beginner, Amateur, Pro
    }

    public delegate void ProfileChanged();
    public static event ProfileChanged OnLevelUp;
    public static event ProfileChanged onXPChanged;
    public static event ProfileChanged onMoneyChanged;
    public static event ProfileChanged XPBoostWasChanged;

    public delegate void VideoShowen(bool finished);
    public static event VideoShowen VideoWasShowen;

    public delegate void AdShowen();
    public static event AdShowen FullScreenAdWasShowen;

    /// <summary>
    /// Set only by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static GameManager Access;

    public PlayerProfile Player = new PlayerProfile();
    public GameSessionSettings settings = new GameSessionSettings();
    public Difficult GameDifficult;
    public Painter painter;
    public int PlayerColor;
    /// <summary>
    /// 1 after a won race, -1 after a lost one, 0 before any.
    /// </summary>
    public int lastGameResult;
    /// <summary>
    /// True when this start found no "Tutorial" pref (Tutorial writes it); the garage clears it.
    /// </summary>
    public bool FirstLaunch;

    private CarGameManager.Ghost ghost;

    private const string TutorialKey = "Tutorial";
    private const string GhostKey = "Ghost_";

    /// <summary>
    /// Profile keys in ObscuredPrefs; the hash of the saved values is stored beside them.
    /// </summary>
    private const string MoneyKey = "PlayerMoney";
    private const string ExperienceKey = "PlayerExperience";
    private const string LevelKey = "PlayerLevel";
    private const string RatingKey = "PlayerRating";
    private const string BoostEndKey = "PlayerBoostEnd";
    private const string UseAdsKey = "PlayerUseAds";
    private const string TotalRacesKey = "PlayerTotalRaces";
    private const string TotalLaunchesKey = "PlayerTotalLaunches";
    private const string HashKey = "PlayerHash";

    private void Awake()
    {
        // Later instances neither replace Access nor get destroyed; they stay in their scene.
        if (Access == null)
        {
            DontDestroyOnLoad(gameObject);
            Access = this;
            if (painter == null)
            {
                painter = GetComponent<Painter>();
            }
        }
    }

    private void Start()
    {
        // The Logo scene loaded again (after Reset all) hands the start to the kept instance.
        Access.StartGame();
    }

    /// <summary>
    /// Loads the profile, counts the launch and opens Tutorial on the first launch, else Garage.
    /// </summary>
    public void StartGame()
    {
        Player = PlayerProfile.Load();
        CheckAdsAndHash();
        Player.totalLaunches++;
        Player.SavePlayerData();

        FirstLaunch = !PlayerPrefs.HasKey(TutorialKey);
        SceneManager.LoadScene(FirstLaunch ? "Tutorial" : "Garage");
    }

    /// <summary>
    /// Clears every saved pref, so the next start is a first launch with the starting profile.
    /// </summary>
    public void ResetGame()
    {
        PlayerPrefs.DeleteAll();
        Player = new PlayerProfile();
        settings = new GameSessionSettings();
        ghost = null;
        lastGameResult = 0;
        FirstLaunch = true;
    }

    public GameSessionSettings GetSessionSettings()
    {
        return settings;
    }

    /// <summary>
    /// A rival of the player's car: engine power, max speed and acceleration rating times
    /// (1 + strength / 10), the same car and wheels colour, a body colour other than PlayerColor.
    /// </summary>
    public CarSettings MakeBot(CarSettings player, float strength)
    {
        float k = 1f + strength / 10f;
        float[] tuning = (float[])player.GetTunning().Clone();
        // Tuning slots 1 and 2 hold engine power and max speed (Vehicle.GetCarConfiguration).
        tuning[1] *= k;
        tuning[2] *= k;

        CarSettings bot = new CarSettings(player, tuning);
        bot.CarName = player.CarName;
        bot.WheelsColor = player.WheelsColor;
        // Ratings stay within the 0-96 range CarSettings declares.
        bot.accelerationRating = Mathf.Clamp(player.accelerationRating * k, 0f, 96f);

        int colors = Enum.GetValues(typeof(Painter.AwalibleColors)).Length;
        int color = UnityEngine.Random.Range(0, colors - 1);
        if (color >= PlayerColor)
        {
            color++;
        }
        bot.BodyColor = (Painter.AwalibleColors)color;
        return bot;
    }

    #region Ghost
    /// <summary>
    /// Reads the track's stored ghost (JSON in PlayerPrefs under "Ghost_" + level name); null when
    /// none was kept.
    /// </summary>
    public void LoadGhost(string levelName)
    {
        string json = PlayerPrefs.GetString(GhostKey + levelName, string.Empty);
        ghost = json == string.Empty ? null : JsonUtility.FromJson<CarGameManager.Ghost>(json);
    }

    public CarGameManager.Ghost GetGhost()
    {
        return ghost;
    }

    /// <summary>
    /// Keeps the run as the track's ghost, replacing the one stored before.
    /// </summary>
    public void SaveGhost(string levelName, CarGameManager.Ghost newGhost)
    {
        ghost = newGhost;
        PlayerPrefs.SetString(GhostKey + levelName, JsonUtility.ToJson(newGhost));
    }
    #endregion

    #region Ads
    /// <summary>
    /// Before a race: caches a fullscreen ad when the player has ads on, and restores the starting
    /// profile when the saved one does not match the hash stored with it.
    /// </summary>
    public void CheckAdsAndHash()
    {
        if (Player.DoUseAds())
        {
            Ads.CacheFullscreen();
        }

        if (ObscuredPrefs.HasKey(MoneyKey) && ObscuredPrefs.GetString(HashKey, string.Empty) != PlayerProfile.Load().GetHash())
        {
            Debug.Log("Saved profile does not match its hash: starting profile restored");
            Player = new PlayerProfile();
            Player.SavePlayerData();
            onMoneyChanged?.Invoke();
            onXPChanged?.Invoke();
            XPBoostWasChanged?.Invoke();
        }
    }

    public void CheckVideoAds()
    {
        if (!Ads.IsVideoReady())
        {
            Ads.CacheVideo();
        }
    }

    public bool isVideoAdReady()
    {
        return Ads.IsVideoReady();
    }

    /// <summary>
    /// Raises VideoWasShowen with whether the video was watched to the end.
    /// </summary>
    public void ShowVideo()
    {
        Ads.ShowVideo(delegate (bool finished)
        {
            VideoWasShowen?.Invoke(finished);
        });
    }

    public void ShowFullscreenAd()
    {
        Ads.ShowFullscreen(delegate ()
        {
            FullScreenAdWasShowen?.Invoke();
        });
    }
    #endregion

    /// <summary>
    /// The player's progress. Each change is saved at once and raises its GameManager event.
    /// Starting profile: 1000 money, level 1, 0 XP, rating 1, no XP boost, ads on.
    /// </summary>
    [Serializable]
    public class PlayerProfile
    {
        private int money = 1000;
        private int experience = 0;
        private int level = 1;
        private float rating = 1f;
        /// <summary>
        /// End of the XP boost as DateTime.ToBinary; 0 when none was ever bought.
        /// </summary>
        private long boostEnd = 0;
        private bool useAds = true;
        public int totalRaces = 0;
        public int totalLaunches = 0;

        public int GetMoney()
        {
            return money;
        }

        public int GetExperience()
        {
            return experience;
        }

        public int GetLevel()
        {
            return level;
        }

        public float GetRating()
        {
            return rating;
        }

        /// <summary>
        /// XP needed to go from the current level to the next: 1000 times the current level.
        /// </summary>
        public int GetExperienceToNextLevel()
        {
            return level * 1000;
        }

        /// <summary>
        /// Takes the price only when there is enough money; says whether it did.
        /// </summary>
        public bool BuyItem(int price)
        {
            if (price > money)
            {
                return false;
            }
            money -= price;
            SavePlayerData();
            onMoneyChanged?.Invoke();
            return true;
        }

        public void AddMoney(int count)
        {
            money += count;
            SavePlayerData();
            onMoneyChanged?.Invoke();
        }

        /// <summary>
        /// Adds xp times GetBoostMultiplier, truncated.
        /// </summary>
        public void PlusExperience(int xp)
        {
            AddXPWithoutBoost((int)(xp * GetBoostMultiplier()));
        }

        /// <summary>
        /// Levels up as often as the XP passes GetExperienceToNextLevel; the rest is kept.
        /// </summary>
        public void AddXPWithoutBoost(int xp)
        {
            experience += xp;
            bool levelUp = false;
            while (experience >= GetExperienceToNextLevel())
            {
                experience -= GetExperienceToNextLevel();
                level++;
                levelUp = true;
            }
            SavePlayerData();
            if (levelUp)
            {
                OnLevelUp?.Invoke();
            }
            onXPChanged?.Invoke();
        }

        public void ChangeRating(float delta)
        {
            rating += delta;
            SavePlayerData();
        }

        /// <summary>
        /// Boost gives 2, ads give 1.5, both give 2.5, neither gives 1 (MainPanel's table).
        /// </summary>
        public float GetBoostMultiplier()
        {
            if (DoBoostActive())
            {
                return useAds ? 2.5f : 2f;
            }
            return useAds ? 1.5f : 1f;
        }

        /// <summary>
        /// Extends a running boost, or starts one from now.
        /// </summary>
        public void AddBoostTime(int hours)
        {
            DateTime start = DoBoostActive() ? DateTime.FromBinary(boostEnd) : UnbiasedTime.Instance.Now();
            boostEnd = start.AddHours(hours).ToBinary();
            SavePlayerData();
            XPBoostWasChanged?.Invoke();
        }

        public bool DoBoostActive()
        {
            return boostEnd != 0 && DateTime.FromBinary(boostEnd) > UnbiasedTime.Instance.Now();
        }

        /// <summary>
        /// Boost time left as hours:minutes:seconds, "00:00:00" when none is running.
        /// </summary>
        public string GetBoostTime()
        {
            TimeSpan left = DoBoostActive() ? DateTime.FromBinary(boostEnd) - UnbiasedTime.Instance.Now() : TimeSpan.Zero;
            return string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }

        public bool DoUseAds()
        {
            return useAds;
        }

        /// <summary>
        /// Ads change the XP multiplier, so XPBoostWasChanged is raised.
        /// </summary>
        public void SwitchGameAds(bool use)
        {
            useAds = use;
            SavePlayerData();
            XPBoostWasChanged?.Invoke();
        }

        public void SavePlayerData()
        {
            ObscuredPrefs.SetInt(MoneyKey, money);
            ObscuredPrefs.SetInt(ExperienceKey, experience);
            ObscuredPrefs.SetInt(LevelKey, level);
            ObscuredPrefs.SetFloat(RatingKey, rating);
            ObscuredPrefs.SetString(BoostEndKey, boostEnd.ToString(CultureInfo.InvariantCulture));
            ObscuredPrefs.SetInt(UseAdsKey, useAds ? 1 : 0);
            ObscuredPrefs.SetInt(TotalRacesKey, totalRaces);
            ObscuredPrefs.SetInt(TotalLaunchesKey, totalLaunches);
            ObscuredPrefs.SetString(HashKey, GetHash());
        }

        /// <summary>
        /// The saved profile, or the starting one when none was saved.
        /// </summary>
        public static PlayerProfile Load()
        {
            PlayerProfile p = new PlayerProfile();
            if (!ObscuredPrefs.HasKey(MoneyKey))
            {
                return p;
            }
            p.money = ObscuredPrefs.GetInt(MoneyKey, p.money);
            p.experience = ObscuredPrefs.GetInt(ExperienceKey, p.experience);
            p.level = ObscuredPrefs.GetInt(LevelKey, p.level);
            p.rating = ObscuredPrefs.GetFloat(RatingKey, p.rating);
            long.TryParse(ObscuredPrefs.GetString(BoostEndKey, "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out p.boostEnd);
            p.useAds = ObscuredPrefs.GetInt(UseAdsKey, 1) == 1;
            p.totalRaces = ObscuredPrefs.GetInt(TotalRacesKey, p.totalRaces);
            p.totalLaunches = ObscuredPrefs.GetInt(TotalLaunchesKey, p.totalLaunches);
            return p;
        }

        /// <summary>
        /// A plain FNV-1a hash of the profile's values, to notice a hand-edited save.
        /// </summary>
        public string GetHash()
        {
            string values = string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3:F4}|{4}|{5}|{6}|{7}",
                money, experience, level, rating, boostEnd, useAds ? 1 : 0, totalRaces, totalLaunches);
            uint hash = 2166136261;
            for (int i = 0; i < values.Length; i++)
            {
                hash = (hash ^ values[i]) * 16777619;
            }
            return hash.ToString(CultureInfo.InvariantCulture);
        }
    }
}
