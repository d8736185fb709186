/*
 * Stores player progress in two places: small flags, counters and dates go into Unity PlayerPrefs
 * through static getters and setters, and larger records go into BinaryFormatter files under
 * Application.persistentDataPath. Most file-backed records are loaded lazily into a static field
 * the first time their accessor runs. When no file exists, the accessor falls back to a new
 * default object, and later calls return that same cached instance. Save methods write the cached
 * object back to its file, and some then raise a static event carrying it. The serializable
 * classes at the end are the record shapes stored in those files, plus small queries over their
 * own data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class PersistenceController : MonoBehaviour
{
    public delegate void AchievementsEarnedSavedDelegate(List<AchievementEarn> achievementsEarned);
    public delegate void CensusSaveHistorySavedDelegate(CensusViewHistory censusViewHistory);
    public delegate void DailyRewardsDelegate(List<DailyReward> dailyRewards);
    public delegate void InventorySavedDelegate(Inventory inventory);
    public delegate void PurchaseHistorySavedDelegate(PurchaseHistory history);

    /// <summary>
    /// Lazily filled caches, where null means not loaded yet. The accessor reads its file on first
    /// use, and every caller then shares one object. Changes made to that object in place reach
    /// disk only when that record is next saved.
    /// </summary>
    private static Inventory inventory;
    private static GameSave gameSave;
    private static StatueSettingsSave statueSettingsSave;
    private static List<RankUp> rankUps;
    private static PurchaseHistory purchaseHistory;
    private static List<AchievementEarn> achievementEarns;
    private static List<ShownHint> shownHints;
    private static List<DailyReward> dailyRewards;
    private static List<ShownAd> shownAds;

    /// <summary>
    /// The key strings, not the field names, identify stored values. If a string is renamed, the
    /// old value is no longer found and the getter returns its default.
    /// </summary>
    public static string PrefsCompletedIntroTutorial = "HasCompletedIntroTutorial";
	public static string PrefsCompletedStatueTutorial = "HasCompletedStatueTutorial";
    public static string PrefsCompletedBazookaTutorial = "HasCompletedBazookaTutorial";
    public static string PrefsCompletedInGameTutorial = "HasCompletedInGameTutorial";
    public static string PrefsSessionsSinceShowedBazookaPopup = "SessionsSinceShowedBazookaPopup";
    public static string PrefsSessionsSinceShowedHint = "SessionsSinceShowedHint";
    public static string PrefsLastShownHint = "LastShownHint";
    public static string PrefsHasShownEndGameVideo = "HasShownEndGameVideo";
    public static string PrefsLastDisplayedCumulativeScore = "LastDisplayedCumulativeScore";
    public static string PrefsLaunchCount = "LaunchCount";
	public static string PrefsMuted = "Muted";
	public static string PrefsWantsFreeTaste = "Drugs";
    public static string PrefsLastUsedTrafficCones = "LastUsedTrafficCones";
    public static string PrefsInstallDate = "InstallDate";
    public static string PrefsGraphicsQuality = "GraphicsQuality";

    public static event InventorySavedDelegate OnInventorySaved;
    public static event PurchaseHistorySavedDelegate OnPurchaseHistorySaved;
    public static event AchievementsEarnedSavedDelegate OnAchievementsEarnedSaved;
    public static event CensusSaveHistorySavedDelegate OnCensusHistorySaved;
    public static event DailyRewardsDelegate OnDailyRewardsSaved;

    /// <summary>
    /// If the key has never been written, the caller's defaultQuality is returned unchanged, so the
    /// first run needs no setup.
    /// </summary>
    public static string GraphicsQuality(string defaultQuality)
    {
        return SafePlayerPrefsGetString(PrefsGraphicsQuality, defaultQuality);
    }

    public static void SetGraphicsQuality(string quality)
    {
        PlayerPrefs.SetString(PrefsGraphicsQuality, quality);
        PlayerPrefs.Save();
    }

    public static bool WantsFreeTaste()
	{
		return SafePlayerPrefsGetBool(PrefsWantsFreeTaste, false);
	}

	public static void SetWantsFreeTaste(bool wantsFreeTaste)
	{
		SafePlayerPrefsSetBool(PrefsWantsFreeTaste, wantsFreeTaste);
	}

	public static bool HasShownEndGameVideo()
	{
		// A missing key and any stored value other than 1 both read as false.
		return PlayerPrefs.HasKey(PrefsHasShownEndGameVideo) && PlayerPrefs.GetInt(PrefsHasShownEndGameVideo) == 1;
	}

	public static void SetHasShownEndGameVideo(bool hasShown)
	{
		PlayerPrefs.SetInt(PrefsHasShownEndGameVideo, hasShown ? 1 : 0);
		PlayerPrefs.Save();
	}
		
    /// <summary>
    /// On first call no parsable date exists, so UpdateInstallDate stores DateTime.Now. The value
    /// is then read back through the same string parse that every later call uses.
    /// </summary>
    public static DateTime GetInstallDate()
    {
        DateTime? date = SafePlayerPrefsGetDateTime(PrefsInstallDate, null);
        if (!date.HasValue)
        {
            UpdateInstallDate();
        }
        return SafePlayerPrefsGetDateTime(PrefsInstallDate, null).Value;
    }

    public static void UpdateInstallDate()
    {
        // SafePlayerPrefsGetDateTime returns null both for a missing key and for text that fails
        // DateTime.TryParse. Either case makes this overwrite the stored date with the current
        // time.
        DateTime? date = SafePlayerPrefsGetDateTime(PrefsInstallDate, null);
        if (!date.HasValue)
        {
            SafePlayerPrefsSetDateTime(PrefsInstallDate, System.DateTime.Now);
        }
    }

    public static DateTime? LastUsedTrafficCones()
    {
        return SafePlayerPrefsGetDateTime(PrefsLastUsedTrafficCones, null);
    }

    public static void SetLastUsedTrafficCones(DateTime dateTime)
    {
        SafePlayerPrefsSetDateTime(PrefsLastUsedTrafficCones, dateTime);
    }

    public static bool HasCompletedIntroTutorial()
    {
        return PlayerPrefs.HasKey(PrefsCompletedIntroTutorial) && PlayerPrefs.GetInt(PrefsCompletedIntroTutorial) == 1;
    }

    public static void SetHasCompletedIntroTutorial(bool completed)
    {
        PlayerPrefs.SetInt(PrefsCompletedIntroTutorial, completed ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool HasCompletedBazookaTutorial()
    {
        return PlayerPrefs.HasKey(PrefsCompletedBazookaTutorial) && PlayerPrefs.GetInt(PrefsCompletedBazookaTutorial) == 1;
    }

    public static bool HasCompletedInGameTutorial()
    {
        return SafePlayerPrefsGetBool(PrefsCompletedInGameTutorial, false);
    }

    public static void SetHasCompletedInGameTutorial(bool completed)
    {
        SafePlayerPrefsSetBool(PrefsCompletedInGameTutorial, completed);
    }

    public static int SessionsSinceLastShownHint()
    {
        return SafePlayerPrefsGetInt(PrefsSessionsSinceShowedHint, 0);
    }

    public static string LastShownHint()
    {
        return SafePlayerPrefsGetString(PrefsLastShownHint, null);
    }

    /// <summary>
    /// HasKey is checked first so an absent key yields the caller's default rather than
    /// PlayerPrefs' own fallback of 0.
    /// </summary>
    public static int SafePlayerPrefsGetInt(string key, int defaultValue)
    {
        int value = defaultValue;
        if (PlayerPrefs.HasKey(key))
        {
            value = PlayerPrefs.GetInt(key);
        }
        return value;
    }

    /// <summary>
    /// Booleans are kept as ints, and only exactly 1 reads as true. A stored 2 reads as false, and
    /// a missing key gives defaultValue.
    /// </summary>
    public static bool SafePlayerPrefsGetBool(string key, bool defaultValue)
    {
        bool value = defaultValue;
        if (PlayerPrefs.HasKey(key))
        {
            value = PlayerPrefs.GetInt(key) == 1;
        }
        return value;
    }

    public static void SafePlayerPrefsSetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static float SafePlayerPrefsGetFloat(string key, float defaultValue)
    {
        float value = defaultValue;
        if (PlayerPrefs.HasKey(key))
        {
            value = PlayerPrefs.GetFloat(key);
        }
        return value;
    }

    public static string SafePlayerPrefsGetString(string key, string defaultValue)
    {
        string value = defaultValue;
        if (PlayerPrefs.HasKey(key))
        {
            value = PlayerPrefs.GetString(key);
        }
        return value;
    }

    /// <summary>
    /// The text written here must parse with DateTime.TryParse in SafePlayerPrefsGetDateTime. If it
    /// does not, every later read falls back to the default.
    /// </summary>
    public static void SafePlayerPrefsSetDateTime(string key, DateTime dateTime)
    {
        PlayerPrefs.SetString(key, dateTime.FormattedString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The default is returned for a missing key and also for an unparsable string. No exception
    /// comes out of a bad stored value.
    /// </summary>
    public static DateTime? SafePlayerPrefsGetDateTime(string key, DateTime? defaultValue)
    {
        string raw = SafePlayerPrefsGetString(key, null);
        DateTime? value = defaultValue;
        if (raw != null)
        {
            DateTime dt;
            if (DateTime.TryParse(raw, out dt))
            {
                value = dt;
            }
        }
        return value;
    }
    
    public static bool Muted()
	{
		return PlayerPrefs.HasKey(PrefsMuted) && PlayerPrefs.GetInt(PrefsMuted) == 1;
	}

    /// <summary>
    /// Stays 0 until SetLastDisplayedCumulativeScore has written a value.
    /// </summary>
    public static float LastDisplayedCumulativeScore()
    {
        float lastDisplayedScore = 0;
        if (PlayerPrefs.HasKey(PrefsLastDisplayedCumulativeScore))
        {
            lastDisplayedScore = PlayerPrefs.GetFloat(PrefsLastDisplayedCumulativeScore);
        }
        return lastDisplayedScore;
    }

    public static int LaunchCount()
    {
        int launchCount = 0;
        if (PlayerPrefs.HasKey(PrefsLaunchCount))
        {
            launchCount = PlayerPrefs.GetInt(PrefsLaunchCount);
        }
        return launchCount;
    }

    /// <summary>
    /// Read, add one, write, flush. For example, with no key stored, LaunchCount gives 0 and this
    /// writes and returns 1. A second call writes and returns 2.
    /// </summary>
    public static int IncrementLaunchCount()
    {
        int launchCount = LaunchCount();
        launchCount += 1;
        PlayerPrefs.SetInt(PrefsLaunchCount, launchCount);
        PlayerPrefs.Save();
        return launchCount;
    }

    public static void SetSessionsSinceLastShownHint(int sessions)
    {
        PlayerPrefs.SetInt(PrefsSessionsSinceShowedHint, sessions);
        PlayerPrefs.Save();
    }

    public static void IncrementSessionsSinceLastShownHint()
    {
        // Same read-modify-write as IncrementLaunchCount. A missing key counts as 0, so the first
        // increment stores 1.
        int sessions = SessionsSinceLastShownHint();
        sessions += 1;
        SetSessionsSinceLastShownHint(sessions);
    }

    public static void ResetSessionsSinceLastShownHint()
    {
        SetSessionsSinceLastShownHint(0);
    }

    public static void SetLastShownHint(string lastShownHint)
    {
        PlayerPrefs.SetString(PrefsLastShownHint, lastShownHint);
        PlayerPrefs.Save();
    }
    
    public static void SetHasCompletedBazookaTutorial(bool completed)
    {
        PlayerPrefs.SetInt(PrefsCompletedBazookaTutorial, completed ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Unlike the other setters, this does not call PlayerPrefs.Save. The value sits in PlayerPrefs
    /// until a later Save call flushes it.
    /// </summary>
    public static void SetLastDisplayedCumulativeScore(float cumulativeScore)
    {
        PlayerPrefs.SetFloat(PrefsLastDisplayedCumulativeScore, cumulativeScore);
    }

    public static void SetMuted(bool muted)
	{
		// The flag is written and flushed before the sound controller is asked to update its
		// volume.
		PlayerPrefs.SetInt(PrefsMuted, muted ? 1 : 0);
		PlayerPrefs.Save();
        SoundEffectsController.UpdateVolume();
	}

	public static bool HasCompletedStatueTutorial()
	{
		return PlayerPrefs.HasKey(PrefsCompletedStatueTutorial) && PlayerPrefs.GetInt(PrefsCompletedStatueTutorial) == 1;
	}

	public static void SetHasCompletedStatueTutorial(bool completed)
	{
		PlayerPrefs.SetInt(PrefsCompletedStatueTutorial, completed ? 1 : 0);
		PlayerPrefs.Save();
	}


	/// <summary>
	/// Defaults to 0 when the popup counter has never been written.
	/// </summary>
	public static int SessionsSinceShownBazookaPopup()
	{
		int sessions = 0;

		if(PlayerPrefs.HasKey(PrefsSessionsSinceShowedBazookaPopup))
		{
			sessions = PlayerPrefs.GetInt(PrefsSessionsSinceShowedBazookaPopup);
		}

		return sessions;
	}

	public static void SetSessionsSinceShownBazookaPopup(int sessions)
	{
		PlayerPrefs.SetInt(PrefsSessionsSinceShowedBazookaPopup, sessions);
		PlayerPrefs.Save();
	}

    /// <summary>
    /// Every data file sits directly in Application.persistentDataPath. If a file name changes,
    /// File.Exists fails for the old data, and the matching accessor starts from its default
    /// object.
    /// </summary>
    private static string GameSaveDataPath()
    {
        return Application.persistentDataPath + "/gameSave11.dat";
    }

    private static string InventoryDataPath()
    {
        return Application.persistentDataPath + "/inventory14.dat";
    }

    private static string AchievementsEarnedDataPath()
    {
        return Application.persistentDataPath + "/achievements4.dat";
    }

    private static string PurchaseHistoryDataPath()
    {
        return Application.persistentDataPath + "/purchaseHistory6.dat";
    }

    private static string CensusViewHistoryDataPath()
    {
        return Application.persistentDataPath + "/censusViewHistory7.dat";
    }

    private static string StatueSettingsSaveDataPath()
    {
        return Application.persistentDataPath + "/statueSettings4.dat";
    }

    private static string RankUpDataPath()
    {
        return Application.persistentDataPath + "/rankUps4.dat";
    }

    private static string ShownHintsDataPath()
    {
        return Application.persistentDataPath + "/shownHints.dat";
    }

    private static string DailyRewardsDataPath()
    {
        return Application.persistentDataPath + "/dailyRewards.dat";
    }

    private static string AdsDataPath()
    {
        return Application.persistentDataPath + "/ads.dat";
    }

    /// <summary>
    /// Sets the Mono runtime variable MONO_REFLECTION_SERIALIZER. It is called at the top of both
    /// LoadAndDeserialize and SaveData, so it is in place before any BinaryFormatter work.
    /// </summary>
    public static void SetEnvironmentVariable()
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }

    /// <summary>
    /// A missing file returns null, and callers treat null as "use the default". A present file is
    /// deserialized as-is, so callers' casts throw if the stored type differs. Read or format
    /// errors from Deserialize are not caught here.
    /// </summary>
    public static object LoadAndDeserialize(string filePath)
    {
        SetEnvironmentVariable();
        object data = null;
        if (File.Exists(filePath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(filePath, FileMode.Open))
            {
                data = bf.Deserialize(file);
            }
        }
        return data;
    }

    /// <summary>
    /// File.Create replaces any existing file. Each save therefore rewrites the whole object graph
    /// rather than appending to it.
    /// </summary>
    public static void SaveData(string filePath, System.Object data)
    {
        SetEnvironmentVariable();
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Create(filePath))
        {
            bf.Serialize(file, data);
        }
    }

    public static void Save(GameSession gameSession, List<PedestrianSave> pedestrianSaves, List<PedestrianKill> pedestrianKills, List<VehicleDestroy> vehiclesDestroyed)
    {
        // Works on the cached GameSave, so the new session and lists are also visible in memory to
        // any holder of GameSave() after this call.
        GameSave gameSave = GameSave();
        // gameSessions is null-coalesced because a stored object may carry null there. The other
        // three lists are appended to directly and rely on GameSave's field initializers.
        var newGameSavesList = gameSave.gameSessions ?? new List<GameSession>();

        newGameSavesList.Add(gameSession);
        gameSave.gameSessions = newGameSavesList;
        gameSave.pedestrianSaves.AddRange(pedestrianSaves);
        gameSave.pedestrianKill.AddRange(pedestrianKills);
        gameSave.vehicleDestroys.AddRange(vehiclesDestroyed);
        gameSave.cumulativeScore += gameSession.score;

        // Keeps only the earliest save per pedestrian tag. A tag already in firstSave is never
        // replaced, and within one batch the first entry for a new tag wins. For example, saves
        // tagged A, B, A leave A mapped to the first A.
        foreach(PedestrianSave save in pedestrianSaves)
        {
            PedestrianSave firstSave = null;
            gameSave.firstSave.TryGetValue(save.pedestrianTag, out firstSave);
            if (firstSave == null)
            {
                gameSave.firstSave[save.pedestrianTag] = save;
            }
        }
 
        SaveData(GameSaveDataPath(), gameSave);
    }

    /// <summary>
    /// Replaces the cache before writing, so later GameSave() calls return the empty object instead
    /// of rereading the file.
    /// </summary>
    static void DeleteGameSave()
    {
        gameSave = new GameSave();
        SaveData(GameSaveDataPath(), gameSave);
    }

    public static void SaveInventory()
    {
        // Inventory() loads or creates the cached object if needed. Both the file write and the
        // event therefore use that same instance.
        SaveData(InventoryDataPath(), Inventory());

        if (OnInventorySaved != null)
        {
            OnInventorySaved(Inventory());
        }
    }

    public static void SaveAdditionalAchievementsEarned(List<AchievementEarn> achievementsEarned)
    {
        // AchievementsEarned() returns the cached list itself, so AddRange grows the cache in
        // place. The combined list is then written out as a whole.
        List<AchievementEarn> achievementsEarnedCopy = AchievementsEarned();
        achievementsEarnedCopy.AddRange(achievementsEarned);
        SaveAchievementsEarned(achievementsEarnedCopy);
    }

    private static void SaveAchievementsEarned(List<AchievementEarn> achievementsEarned)
    {
        achievementEarns = achievementsEarned;
        SaveData(AchievementsEarnedDataPath(), achievementsEarned);

        if (OnAchievementsEarnedSaved != null)
        {
            OnAchievementsEarnedSaved(achievementsEarned);
        }
    }

    public static void SaveAdditionalShownHints(List<ShownHint> shownHints)
    {
        // A null argument is tolerated and just rewrites the existing hints unchanged.
        List<ShownHint> shownHintsCopy = ShownHints();
        if (shownHints != null)
        {
            shownHintsCopy.AddRange(shownHints);
        }
        SaveShownHints(shownHintsCopy);
    }

    public static void SaveAdditionalShownHint(ShownHint shownHint)
    {
        SaveAdditionalShownHints(new List<ShownHint> { shownHint });
    }

    private static void SaveShownHints(List<ShownHint> shownHints)
    {
        // The cache is replaced before the file write, so ShownHints() returns this list even if
        // the write throws.
        PersistenceController.shownHints = shownHints;
        SaveData(ShownHintsDataPath(), shownHints);
    }

    public static void SaveAdditionalDailyReward(DailyReward dailyReward)
    {
        SaveAdditionalDailyRewards(new List<DailyReward> { dailyReward });
    }

    private static void SaveAdditionalDailyRewards(List<DailyReward> dailyRewards)
    {
        // Appends to the cached list returned by DailyRewards(), then stores and persists the
        // whole list and fires OnDailyRewardsSaved.
        List<DailyReward> dailyRewardsCopy = DailyRewards();
        dailyRewardsCopy.AddRange(dailyRewards);
        SaveDailyRewards(dailyRewardsCopy);
    }

    /// <summary>
    /// Persists whatever list is currently cached in the static field. Changes made to the list
    /// from DailyRewards() are saved this way.
    /// </summary>
    public static void SaveDailyRewards()
    {
        SaveDailyRewards(dailyRewards);
    }

    private static void SaveDailyRewards(List<DailyReward> dailyRewards)
    {
        PersistenceController.dailyRewards = dailyRewards;
        SaveData(DailyRewardsDataPath(), dailyRewards);

        if (OnDailyRewardsSaved != null)
        {
            OnDailyRewardsSaved(dailyRewards);
        }
    }

    public static void SaveAdditionalShownAd(ShownAd ad)
    {
        // ShownAds() gives the cached list, so Add changes it in place before the full list is
        // rewritten to ads.dat.
        List<ShownAd> ads = ShownAds();
        ads.Add(ad);
        SaveShownAds(ads);
    }

    public static void SaveShownAds(List<ShownAd> ads)
    {
        shownAds = ads;
        SaveData(AdsDataPath(), ads);
    }

    /// <summary>
    /// Writes the static cached history, so edits to the object from PurchaseHistory() are what get
    /// saved. Subscribers receive that same instance after the write.
    /// </summary>
    public static void SavePurchaseHistory()
    {
        SaveData(PurchaseHistoryDataPath(), purchaseHistory);

        if (OnPurchaseHistorySaved != null)
        {
            OnPurchaseHistorySaved(purchaseHistory);
        }
    }

    /// <summary>
    /// The passed history is written and announced but not cached. LoadCensusViewHistory rereads
    /// the file on every call.
    /// </summary>
    public static void SaveCensusViewHistory(CensusViewHistory history)
    {
        SaveData(CensusViewHistoryDataPath(), history);

        if (OnCensusHistorySaved != null)
        {
            OnCensusHistorySaved(history);
        }
    }

    public static void SaveStatueSettings(StatueSettings settings)
    {
        // Wraps the settings in a new StatueSettingsSave and caches it. StatueSettingsSave() then
        // returns this instance without touching disk.
        statueSettingsSave = new StatueSettingsSave(settings);
        SaveData(StatueSettingsSaveDataPath(), statueSettingsSave);
    }

    public static void SaveRankUp(RankUp rankUp)
    {
        // Appends to the cached list and rewrites all rank-ups. CurrentRank reads the last entry,
        // so the append order sets the current rank.
        RankUps().Add(rankUp);
        SaveData(RankUpDataPath(), RankUps());
    }

    public static void ResetRankUps()
    {
       // The empty list is cached first, so RankUps() returns it and never reloads the old file.
       rankUps = new List<RankUp>();
       SaveData(RankUpDataPath(), RankUps());
    }

    private static GameSave LoadGame()
    {
        // A missing file gives null, which becomes a fresh GameSave with empty lists and a
        // cumulativeScore of 0.
        GameSave gameSave = (GameSave)LoadAndDeserialize(GameSaveDataPath());
        if (gameSave == null)
        {
            gameSave = new GameSave();
        }
        return gameSave;
    }

    public static StatueSettingsSave StatueSettingsSave()
    {
        // Two separate null checks are used. The first tries the file only when nothing is cached,
        // and the second covers a missing file. The default object is cached but not written until
        // SaveStatueSettings runs.
        if(statueSettingsSave == null)
        {
            statueSettingsSave = (StatueSettingsSave) LoadAndDeserialize(StatueSettingsSaveDataPath());
        }
        if(statueSettingsSave == null)
        {
            statueSettingsSave = new StatueSettingsSave(StatueSettings.DefaultStatueSettings());
        }
        return statueSettingsSave;
    }

    public static GameSave GameSave()
    {
        if(gameSave == null)
        {
            gameSave = LoadGame();
        }
        return gameSave;
    }

    /// <summary>
    /// Loads the game save on first use. With no file this is 0, because the new GameSave starts
    /// with an empty session list.
    /// </summary>
    public static int GamesPlayed()
    {
        return GameSave().gameSessions.Count;
    }

    public static Inventory Inventory()
    {
        if (inventory == null)
        {
            inventory = (Inventory) LoadAndDeserialize(InventoryDataPath());
        }
        // The default Inventory gets an empty unlocks list because HasUnlockedItemWithTag reads
        // unlocks.Count.
        if (inventory == null)
        {
            inventory = new Inventory();
            inventory.unlocks = new List<ItemUnlock>();
        }
        return inventory;
    }

    public static PurchaseHistory PurchaseHistory()
    {
        if (purchaseHistory == null)
        {
            purchaseHistory = (PurchaseHistory) LoadAndDeserialize(PurchaseHistoryDataPath());
        }
        
        // A new history gets an empty purchases list so the PurchaseHistory queries can loop over
        // it.
        if (purchaseHistory == null)
        {
            purchaseHistory = new PurchaseHistory();
            purchaseHistory.purchases = new List<Purchase>();
        }

        return purchaseHistory;
    }

    /// <summary>
    /// Same load-once, default-on-missing pattern as Inventory(), giving an empty list when no file
    /// exists.
    /// </summary>
    public static List<AchievementEarn> AchievementsEarned()
    {
        if (achievementEarns == null)
        {
            achievementEarns = (List<AchievementEarn>)LoadAndDeserialize(AchievementsEarnedDataPath());
        }

        if (achievementEarns == null)
        {
            achievementEarns = new List<AchievementEarn>();
        }

        return achievementEarns;
    }

    public static List<ShownAd> ShownAds()
    {
        if (shownAds == null)
        {
            shownAds = (List<ShownAd>)LoadAndDeserialize(AdsDataPath());
        }

        if (shownAds == null)
        {
            shownAds = new List<ShownAd>();
        }

        return shownAds;
    }

    public static List<ShownHint> ShownHints()
    {
        if (shownHints == null)
        {
            shownHints = (List<ShownHint>)LoadAndDeserialize(ShownHintsDataPath());
        }

        if (shownHints == null)
        {
            shownHints = new List<ShownHint>();
        }

        return shownHints;
    }

    public static List<DailyReward> DailyRewards()
    {
        if (dailyRewards == null)
        {
            dailyRewards = (List<DailyReward>)LoadAndDeserialize(DailyRewardsDataPath());
        }

        if (dailyRewards == null)
        {
            dailyRewards = new List<DailyReward>();
        }

        return dailyRewards;
    }

    public static List<RankUp> RankUps()
    {
        if (rankUps == null)
        {
           rankUps = (List<RankUp>) LoadAndDeserialize(RankUpDataPath());
        }

        if (rankUps == null)
        {
            rankUps = new List<RankUp>(); // default rank is 1
        }

        return rankUps;
    }

    public static int CurrentRank()
    {
        // Starts at 1 so an empty rank-up list still yields a rank. Otherwise the result is the
        // rank field of the last RankUp in list order, not the highest value.
        int rank = 1;
        
        List<RankUp> ranks = RankUps();
        if (ranks != null && ranks.Count > 0)
        {
            rank = ranks.Last().rank;
        }

        return rank;
    }

    /// <summary>
    /// Not cached: each call deserializes the file again, or returns a new empty history when none
    /// exists.
    /// </summary>
    public static CensusViewHistory LoadCensusViewHistory()
    {
        CensusViewHistory censusViewHistory = (CensusViewHistory) LoadAndDeserialize(CensusViewHistoryDataPath());
        if (censusViewHistory == null)
        {
            censusViewHistory = new CensusViewHistory();
        }
        return censusViewHistory;
    }

    public static void ResetAll()
    {
        // Resets the purchase list on the cached history (loading it first if needed) and saves
        // it. Inventory, achievements, census history, rank-ups, hints, daily rewards and the game
        // save are then each replaced and written.
        PurchaseHistory().purchases = new List<Purchase>();
        SavePurchaseHistory();
        inventory = new Inventory() { unlocks = new List<ItemUnlock>() };
        SaveInventory();
		SaveAchievementsEarned(new List<AchievementEarn>());
		SaveCensusViewHistory(new CensusViewHistory());
		ResetRankUps();
		SaveShownHints(new List<ShownHint>());
        SaveDailyRewards(new List<DailyReward>());
        DeleteGameSave();
        // DeleteAll clears every PlayerPrefs key, install date included. The next GetInstallDate
        // call therefore records the current time again.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public static void Preload()
    {
        // Force loading of persistent data before it's first needed during a timing-sensitive situation.
        Inventory();
        // Only these five records are touched. The others still load from disk the first time
        // their accessors run.
        GameSave();
        RankUps();
        AchievementsEarned();
        StatueSettingsSave();
    }
}

/// <summary>
/// One finished play session. Save() appends it to GameSave.gameSessions and adds its score to
/// cumulativeScore.
/// </summary>
[System.Serializable]
public class GameSession
{
    public int numberSaved;
    public int numberDied;
    public int vehiclesDestroyed;
    public float sessionLength;
    public float score;
    public string dateTime;
    public bool usedBazooka;
}

/// <summary>
/// Root object of the game save file. Its list and dictionary fields are initialized so a new save
/// can be appended to at once.
/// </summary>
[System.Serializable]
public class GameSave
{
    public float cumulativeScore;
    public List<GameSession> gameSessions = new List<GameSession>();
    public List<PedestrianSave> pedestrianSaves = new List<PedestrianSave>();
    public List<PedestrianKill> pedestrianKill = new List<PedestrianKill>();
    public List<VehicleDestroy> vehicleDestroys = new List<VehicleDestroy>();
    /// <summary>
    /// Maps a pedestrian tag to the earliest PedestrianSave recorded for it. Entries are added by
    /// PersistenceController.Save and never overwritten there.
    /// </summary>
    public Dictionary<string, PedestrianSave> firstSave = new Dictionary<string, PedestrianSave>();


    public float highScore()
    {
        // Starting from 0 means an empty session list, or one with only negative scores, reports
        // 0.
        float highScore = 0.0f;
        foreach(GameSession session in gameSessions)
        {
            if(session.score > highScore)
            {
                highScore = session.score;
            }
        }
        return highScore;
    }

    public Dictionary<string,PedestrianSave> HistoryPedestrianSaves()
    {
        // Later list entries overwrite earlier ones, giving the last save per tag. For example,
        // saves A then A map A to the second one, the opposite of firstSave.
        Dictionary<string, PedestrianSave> mostRecentSaves = new Dictionary<string, PedestrianSave>();
        for (int i = 0; i < pedestrianSaves.Count; i++)
        {
            PedestrianSave save = pedestrianSaves[i];
            mostRecentSaves[save.pedestrianTag] = save;
        }
        return mostRecentSaves;
    }

    public bool HasUsedBazooka()
    {
        int numberOfSessions = this.gameSessions.Count;
        bool usedBazooka = false;
        // The loop condition stops at the first session with usedBazooka set. An empty list
        // returns false.
        for (int i = 0; !usedBazooka && i < numberOfSessions; i++)
        {
            GameSession session = gameSessions[i];
            usedBazooka = usedBazooka || session.usedBazooka;
        }
        return usedBazooka;
    }
}

[System.Serializable]
public class PedestrianSave
{
    public string pedestrianTag;
    public string dateTime;

    public DateTime ParsedDate()
    {
        DateTime date;
        // The TryParse result is ignored. An unparsable or null dateTime leaves date at
        // default(DateTime), which is DateTime.MinValue.
        DateTime.TryParse(dateTime, out date);
        return date;
    }
}

[System.Serializable]
public class PedestrianKill
{
    public string pedestrianTag;
    public string dateTime;
}

[System.Serializable]
public class VehicleDestroy
{
    public string vehicleTag;
    public string dateTime;
}

[System.Serializable]
public class ItemUnlock
{
    public string tag;
}

[System.Serializable]
public class AchievementEarn
{
    public string tag;
    public string date;
}

[System.Serializable]
public class Purchase
{
    /// <summary>
    /// Shared tag string that PurchaseHistory's bazooka helpers pass to the tag-based methods.
    /// </summary>
    public static string Bazooka = "Bazooka";

    public string tag;
    public string dateTime;
    public int allowedGameSessions;
    public int usedGameSessions;
    public bool isRental;

    public bool isExpired()
    {
        // Only rentals can expire. For example, allowedGameSessions 3 with usedGameSessions 3 is
        // expired, while 2 of 3 is not, and a non-rental never expires.
        return isRental && usedGameSessions >= allowedGameSessions;
    }
}

[System.Serializable]
public class PurchaseHistory
{
    public List<Purchase> purchases;

    public bool OwnsBazooka()
    {
        return OwnsPurchaseWithTag(Purchase.Bazooka);
    }

    public bool RentingBazooka()
    {
        return RentingPurchaseWithTag(Purchase.Bazooka);
    }

    public void PurchaseBazooka()
    {
        PurchaseItemWithTag(Purchase.Bazooka);
    }

    public void PurchaseItemWithTag(string tag)
    {
        // Buying is a no-op when a non-rental purchase with this tag already exists. A rental does
        // not block it. The new purchase has no dateTime set.
        if (! OwnsPurchaseWithTag(tag))
        {
            Purchase bazookaPurchase = new Purchase();
            bazookaPurchase.tag = tag;
            bazookaPurchase.isRental = false;
            purchases.Add(bazookaPurchase);
            // SavePurchaseHistory writes PersistenceController's cached history. This change lands
            // on disk only when this object is that cached instance.
            PersistenceController.SavePurchaseHistory();
        }
    }

    public bool RentingPurchaseWithTag(string tag)
    {
        bool isRenting = false;

        // True if any rental with this tag is still unexpired. Owned (non-rental) purchases are
        // ignored here.
        foreach(Purchase purchase in purchases)
        {
            isRenting = isRenting || (purchase.tag == tag && purchase.isRental && ! purchase.isExpired());
        }

        return isRenting;
    }

    public bool OwnsPurchaseWithTag(string tag)
    {
        bool hasPurchased = false;

        // True if any non-rental purchase carries the tag, however many rentals also match.
        foreach(Purchase purchase in purchases)
        {
            hasPurchased = hasPurchased || (purchase.tag == tag && ! purchase.isRental);
        }
        return hasPurchased;
    }

    public Purchase LatestRentalWithTag(string tag)
    {
        DateTime latestDate = DateTime.MinValue;
        Purchase latestRental = null;
        foreach (Purchase purchase in purchases)
        {
            if (purchase.isRental && purchase.tag == tag && Convert.ToDateTime(purchase.dateTime) > latestDate)
            {
                latestRental = purchase;
            }
        }
        return latestRental;
    }

    public void UpdateRentalsAfterGameSession(string tag)
    {
        // Every rental with the tag is incremented, including ones already expired. The change
        // stays in memory until SavePurchaseHistory is called.
        foreach(Purchase purchase in purchases)
        {
            if(purchase.isRental && purchase.tag == tag)
            {
                purchase.usedGameSessions += 1;
            }
        }
        
    }
}

[System.Serializable]
public class RankUp
{
	public string statueItemTag;
	public int rank;
	public float requiredCumulativeScore;
    public float cumulativeScoreBeforeEarned;
    public float cumulativeScoreWhenEarned;

    /// <summary>
    /// Index 0 is the rank-1 name. Rank n reads index n − 1, so rank 3 reads index 2.
    /// </summary>
    private static List<string> rankUpNames = new List<string>() { "Assistant Trainee Crossing Guard", "Rookie Traffic Safety Cadet", "Car-geant, First Class", "Gumshoe", "Tenderfoot Pedestrian Pusher", "Prom Queen", "Big Bouncing Baby Boy", "Protectorate of Perambulators", "Satan's Favorite Pet", "Roadkill Rodeo Wrangler", "Super Sleuth", "Wide Receiver", "Road Negotiation Analyst, Denver Office", "'Keeping People Alive' Fan Club Treasurer", "Traffic Safety's Celebrity Sweetheart", "Traffic Safety's Celebrity Badboy", "Vice President of the United States of America", "Assistant Crossing Guard", "Fluffer", "Senior Fluffer", "Archbishop of the Intersection Diocese", "KING OF CROSS" };

    public static string NameForRank(int rank)
    {
        string name = rankUpNames[0];
        int nameIndex = rank - 1;
        // Rank 1, ranks below 1 and ranks past the end of the list (23 and up with the 22 names
        // here) all fall back to index 0.
        if (nameIndex > 0 && nameIndex < rankUpNames.Count)
        {
            name = rankUpNames[nameIndex];
        }
        return name;
    }
    
}

[System.Serializable]
public class Inventory
{
    public List<ItemUnlock> unlocks;

    /// <summary>
    /// Linear scan that ends at the first matching tag. unlocks must be non-null, which Inventory()
    /// guarantees for a new default inventory.
    /// </summary>
    public bool HasUnlockedItemWithTag(string tag)
    {
        int numItems = unlocks.Count;
        int index = 0;
        bool isUnlocked = false;
        for (; !isUnlocked && index < numItems; ++index)
        {
            ItemUnlock unlock = unlocks[index];
            isUnlocked = unlock.tag == tag;
        }
        return isUnlocked;
    }
}
