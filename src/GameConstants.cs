using System;
using UnityEngine;

public enum LoginType { LOCAL, FACEBOOK }

public enum GiftType { FIREAMMO, FIREBALL, SLOWDOWN, GEM, TRIPLEGEM, MULTIPLEGEM, PACKAGE, LIFE }

/// <summary>
/// PlayerPrefs keys of the player's data.
/// </summary>
public enum GameConstantPlayerPrefs
{
    ISRATED, LASTLYENTEREDLEVEL, CURRENTLIFE, CURRENTGEM, FIREAMMOINVENTORY, FIREBALLINVENTORY, SLOWDOWNINVENTORY,
    NEXTLIFETIME, UNLIMITEDLIVESENDTIME, LASTGIFTDAY, LASTRATEUSDAY, LOGINTYPE, MUSICMUTE, SOUNDMUTE
}

/// <summary>
/// The player's lives, gems and spells, kept in PlayerPrefs. A life comes back every
/// lifeIncreaseInterval seconds below MaxLife; the time of the next one is stored, so lives also come
/// back while the game is closed.
/// </summary>
public class GameConstants : Singleton<GameConstants>
{
    public int MaxLife = 5;
    public int lifeIncreaseInterval = 600;
    public int temporaryUnlimitedLivesDuration = 3600;
    public bool isUnlimitedLivesPurchased;
    public int remainingTimeToIncreaseLife;

    // Seconds since 1970: the wall clock when the game started, then the engine's clock.
    private long clockOffset;

    private void Awake()
    {
        clockOffset = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)Time.realtimeSinceStartup;
        CheckLives();
    }

    private void Update()
    {
        CheckLives();
    }

    public int CurrentLife
    {
        get { return GetPref(GameConstantPlayerPrefs.CURRENTLIFE, MaxLife); }
        set { SetPref(GameConstantPlayerPrefs.CURRENTLIFE, value); }
    }

    public int CurrentGem
    {
        get { return GetPref(GameConstantPlayerPrefs.CURRENTGEM); }
        set { SetPref(GameConstantPlayerPrefs.CURRENTGEM, value); }
    }

    public int FireAmmoInventory
    {
        get { return GetPref(GameConstantPlayerPrefs.FIREAMMOINVENTORY); }
        set { SetPref(GameConstantPlayerPrefs.FIREAMMOINVENTORY, value); }
    }

    public int FireBallInventory
    {
        get { return GetPref(GameConstantPlayerPrefs.FIREBALLINVENTORY); }
        set { SetPref(GameConstantPlayerPrefs.FIREBALLINVENTORY, value); }
    }

    public int SlowDownInventory
    {
        get { return GetPref(GameConstantPlayerPrefs.SLOWDOWNINVENTORY); }
        set { SetPref(GameConstantPlayerPrefs.SLOWDOWNINVENTORY, value); }
    }

    public LoginType currentLoginType
    {
        get { return (LoginType)GetPref(GameConstantPlayerPrefs.LOGINTYPE); }
        set { SetPref(GameConstantPlayerPrefs.LOGINTYPE, (int)value); }
    }

    public int totalLevelCount
    {
        get { return LevelParameters.Instance.levels.Length - 1; }
    }

    /// <summary>
    /// The stars stored for every level, as IsLevel(N)Completed.
    /// </summary>
    public int CurrentStars
    {
        get
        {
            int stars = 0;
            for (int level = 1; level <= totalLevelCount; level++)
            {
                stars += PlayerPrefs.GetInt("IsLevel" + level + "Completed");
            }
            return stars;
        }
    }

    public void SetTemporaryUnlimitedLivesTime()
    {
        SetPref(GameConstantPlayerPrefs.UNLIMITEDLIVESENDTIME, Now() + temporaryUnlimitedLivesDuration);
    }

    public bool CheckIfTemporaryUnlimitedLivesPuchased()
    {
        return Now() < GetPref(GameConstantPlayerPrefs.UNLIMITEDLIVESENDTIME);
    }

    /// <summary>
    /// True on the first call of a calendar day.
    /// </summary>
    public bool DayCheckForGift()
    {
        if (GetPref(GameConstantPlayerPrefs.LASTGIFTDAY) == Today())
        {
            return false;
        }
        SetPref(GameConstantPlayerPrefs.LASTGIFTDAY, Today());
        return true;
    }

    /// <summary>
    /// Never once rated; otherwise true on the first call of a calendar day.
    /// </summary>
    public bool DayCheckForRateUs()
    {
        if (GetPref(GameConstantPlayerPrefs.ISRATED) == 1 || GetPref(GameConstantPlayerPrefs.LASTRATEUSDAY) == Today())
        {
            return false;
        }
        SetPref(GameConstantPlayerPrefs.LASTRATEUSDAY, Today());
        return true;
    }

    /// <summary>
    /// Gives back every life whose time has come, and keeps the stored time of the next one (none while
    /// lives are full).
    /// </summary>
    private void CheckLives()
    {
        int nextLifeTime = GetPref(GameConstantPlayerPrefs.NEXTLIFETIME);
        if (CurrentLife >= MaxLife)
        {
            nextLifeTime = 0;
        }
        else if (nextLifeTime == 0)
        {
            nextLifeTime = Now() + lifeIncreaseInterval;
        }

        while (nextLifeTime != 0 && Now() >= nextLifeTime)
        {
            CurrentLife++;
            nextLifeTime = CurrentLife < MaxLife ? nextLifeTime + lifeIncreaseInterval : 0;
        }

        if (nextLifeTime != GetPref(GameConstantPlayerPrefs.NEXTLIFETIME))
        {
            SetPref(GameConstantPlayerPrefs.NEXTLIFETIME, nextLifeTime);
        }
        remainingTimeToIncreaseLife = nextLifeTime == 0 ? 0 : nextLifeTime - Now();
    }

    private int Now()
    {
        return (int)(clockOffset + (long)Time.realtimeSinceStartup);
    }

    private int Today()
    {
        DateTime today = DateTimeOffset.FromUnixTimeSeconds(Now()).LocalDateTime;
        return today.Year * 10000 + today.Month * 100 + today.Day;
    }

    private int GetPref(GameConstantPlayerPrefs key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key.ToString(), defaultValue);
    }

    private void SetPref(GameConstantPlayerPrefs key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
    }
}
