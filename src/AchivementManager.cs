/*
 * Tracks counted achievement progress in PlayerPrefs. Callers queue titles with AddObject, and
 * CheckAchievement turns each queued title into increments on every registered tier for that
 * title, then clears the queue. Start builds the tier table once, when the serialized list is
 * empty, and loads each entry's count from the PlayerPrefs key equal to its title. All tiers of a
 * title read and write that one shared key. A separate flag key, built from a prefix, the title
 * and the tier id, records whether a single tier has been passed.
 */
using System.Collections.Generic;
using System.Linq;
using Rooster;
using UnityEngine;

public class AchivementManager : SingletonGame<AchivementManager>
{
    /// <summary>
    /// Level given by the most recent AddObject call; one value covers the whole queue, and
    /// ClearObjectList sets it back to 0.
    /// </summary>
    private int level;
    /// <summary>
    /// Every tier entry in registration order; several entries share a title and differ in id,
    /// target and reward.
    /// </summary>
    public List<AchivementGame> achieList = new List<AchivementGame>();
    /// <summary>
    /// Titles queued since the last check; duplicates are kept, and each one is a separate
    /// increment attempt.
    /// </summary>
    private List<string> objList = new List<string>();

    /// <summary>
    /// Each title key is also the PlayerPrefs key for its progress count, and it is matched against
    /// queued titles by string equality.
    /// </summary>
    public static string Infantry = EncryptManager.decode("HRwHD0AZExc=");
    public static string AirUnits = EncryptManager.decode("FRsTMVsDCBob");
    public static string Tanks = EncryptManager.decode("ABMPBV0=");
    public static string AirBalloons = EncryptManager.decode("FRsTMUwMDQIHQQYG");
    public static string Jeeps = EncryptManager.decode("HhcEHl0=");
    public static string Motorcycles = EncryptManager.decode("GR0VAVwOGA0ESxs=");
    public static string Objects = EncryptManager.decode("GxALC00ZEg==");
    public static string BuyTowers = EncryptManager.decode("FgcYMVoCFgsaXQ==");
    public static string WinLevelEasy = EncryptManager.decode("AxsPMUIIFwsEcQ0UHR4=");
    public static string WinLevelNormal = EncryptManager.decode("AxsPMUIIFwsEcQUQCg4BHw==");
    public static string WinLevelHard = EncryptManager.decode("AxsPMUIIFwsEcQAUHAM=");
    public static string GetDefeat = EncryptManager.decode("ExcVMUoIBwsJWg==");
    public static string GetVictory = EncryptManager.decode("ExcVMVgEAhoHXBE=");
    public static string PassWave = EncryptManager.decode("BBMSHXEaABgN");
    public static string EquipTesla = EncryptManager.decode("EQMUB14yFQsbQgk=");
    public static string EquipLaser = EncryptManager.decode("EQMUB14yDQ8bSxo=");
    public static string InviteFacebook = EncryptManager.decode("HRwXB1oIPggJTQ0XAQgf");
    public static string AirStrike = EncryptManager.decode("FRsTMV0ZEwcDSw==");
    public static string Robot = EncryptManager.decode("Bh0DAVo=");

    private void Start()
    {
        // Registration and loading both happen only when the list is empty, so entries set in the
        // inspector are neither extended nor loaded from PlayerPrefs.
        if (achieList.Count == 0)
        {
            // Arguments are the tier id within the title, the title, the target count, the coin
            // reward and the platform achievement id; for example, the Infantry tiers need 100,
            // 1000, 10000 and 100000.
            Register(0, Infantry, 100, 500, "ACHIEVEMENT_ID_01");
            Register(1, Infantry, 1000, 2000, "ACHIEVEMENT_ID_02");
            Register(2, Infantry, 10000, 6000, "ACHIEVEMENT_ID_03");
            Register(3, Infantry, 100000, 20000, "ACHIEVEMENT_ID_04");
            Register(0, AirUnits, 100, 1000, "ACHIEVEMENT_ID_05");
            Register(1, AirUnits, 1000, 4000, "ACHIEVEMENT_ID_06");
            Register(2, AirUnits, 10000, 10000, "ACHIEVEMENT_ID_07");
            Register(3, AirUnits, 100000, 30000, "ACHIEVEMENT_ID_08");
            Register(0, Tanks, 50, 2000, "ACHIEVEMENT_ID_09");
            Register(1, Tanks, 500, 10000, "ACHIEVEMENT_ID_10");
            Register(0, AirBalloons, 200, 5000, "ACHIEVEMENT_ID_11");
            Register(0, Jeeps, 1000, 5000, "ACHIEVEMENT_ID_12");
            Register(0, Motorcycles, 1000, 5000, "ACHIEVEMENT_ID_13");
            Register(0, Objects, 1000000, 50000, "ACHIEVEMENT_ID_14");
            Register(0, BuyTowers, 2, 1000, "ACHIEVEMENT_ID_15");
            Register(1, BuyTowers, 5, 3000, "ACHIEVEMENT_ID_16");
            Register(2, BuyTowers, 10, 10000, "ACHIEVEMENT_ID_17");
            Register(0, WinLevelEasy, 10, 2000, "ACHIEVEMENT_ID_18");
            Register(1, WinLevelEasy, 20, 4000, "ACHIEVEMENT_ID_19");
            Register(2, WinLevelEasy, 30, 8000, "ACHIEVEMENT_ID_20");
            Register(3, WinLevelEasy, 40, 15000, "ACHIEVEMENT_ID_21");
            Register(0, WinLevelNormal, 10, 3000, "ACHIEVEMENT_ID_22");
            Register(1, WinLevelNormal, 20, 6000, "ACHIEVEMENT_ID_23");
            Register(2, WinLevelNormal, 30, 12000, "ACHIEVEMENT_ID_24");
            Register(3, WinLevelNormal, 40, 25000, "ACHIEVEMENT_ID_25");
            Register(0, WinLevelHard, 10, 5000, "ACHIEVEMENT_ID_26");
            Register(1, WinLevelHard, 20, 10000, "ACHIEVEMENT_ID_27");
            Register(2, WinLevelHard, 30, 20000, "ACHIEVEMENT_ID_28");
            Register(3, WinLevelHard, 40, 40000, "ACHIEVEMENT_ID_29");
            Register(0, GetDefeat, 10, 500, "ACHIEVEMENT_ID_30");
            Register(1, GetDefeat, 100, 2000, "ACHIEVEMENT_ID_31");
            Register(2, GetDefeat, 1000, 10000, "ACHIEVEMENT_ID_32");
            Register(0, GetVictory, 20, 2000, "ACHIEVEMENT_ID_33");
            Register(1, GetVictory, 100, 5000, "ACHIEVEMENT_ID_34");
            Register(2, GetVictory, 500, 20000, "ACHIEVEMENT_ID_35");
            Register(0, PassWave, 300, 2000, "ACHIEVEMENT_ID_36");
            Register(1, PassWave, 1000, 5000, "ACHIEVEMENT_ID_37");
            Register(2, PassWave, 5000, 10000, "ACHIEVEMENT_ID_38");
            Register(0, EquipTesla, 1, 1000, "ACHIEVEMENT_ID_39");
            Register(1, EquipLaser, 1, 5000, "ACHIEVEMENT_ID_40");
            Register(0, InviteFacebook, 10, 2000, "ACHIEVEMENT_ID_41");
            Register(1, InviteFacebook, 100, 10000, "ACHIEVEMENT_ID_42");
            Register(0, AirStrike, 10, 1000, "ACHIEVEMENT_ID_43");
            Register(1, AirStrike, 100, 5000, "ACHIEVEMENT_ID_44");
            Register(2, AirStrike, 1000, 20000, "ACHIEVEMENT_ID_45");
            Register(0, Robot, 20, 3000, "ACHIEVEMENT_ID_46");
            Register(1, Robot, 100, 10000, "ACHIEVEMENT_ID_47");

            foreach (AchivementGame achie in achieList)
            {
                // Every tier of one title gets the same stored count because the key is the title
                // alone; GetInt returns 0 when the key does not exist yet.
                achie.currentNumber = PlayerPrefs.GetInt(achie.title);
            }
        }
    }

    /// <summary>
    /// Appends one tier entry; its progress is filled in afterwards by the loading loop in Start.
    /// </summary>
    private void Register(int id, string title, int maxNumber, int coinReward, string googleId)
    {
        AchivementGame achie = new AchivementGame();
        achie.id = id;
        achie.title = title;
        achie.maxNumber = maxNumber;
        achie.coinReward = coinReward;
        achie.aGoogleGame = googleId;
        achieList.Add(achie);
    }

    /// <summary>
    /// Adds one to every tier of the title that is still below its target and saves after each
    /// increment, so the value stored last comes from the highest tier still counting. Example:
    /// with Infantry at 100, tier 0 (target 100) is skipped, tiers 1 to 3 go to 101, and 101 is
    /// stored. Unknown titles match nothing.
    /// </summary>
    private void AddAchievement(string title)
    {
        List<AchivementGame> list = achieList.Where(d => d.title == title).ToList();

        foreach (AchivementGame achie in list)
        {
            if (achie.currentNumber < achie.maxNumber)
            {
                achie.currentNumber++;
                SaveAchievement(title, achie.currentNumber);
            }
        }
    }

    /// <summary>
    /// Works like AddAchievement, but an increment also needs the stored level to exceed the count,
    /// so the count climbs toward the highest level reported and never past it. Example: level 12
    /// with a count of 11 gives 12, and reporting level 12 again changes nothing.
    /// </summary>
    private void AddAchievementWinMode(string title)
    {
        List<AchivementGame> list = achieList.Where(d => d.title == title).ToList();

        foreach (AchivementGame achie in list)
        {
            if (achie.currentNumber < achie.maxNumber && level > achie.currentNumber)
            {
                achie.currentNumber++;
                SaveAchievement(title, achie.currentNumber);
            }
        }
    }

    /// <summary>
    /// Walks the queue in insertion order, sending the win-level titles to the level-gated path and
    /// the other listed titles to the plain path. Titles in neither group are dropped, and the
    /// queue and level are cleared even if nothing matched.
    /// </summary>
    public void CheckAchievement()
    {
        foreach (string obj in objList)
        {
            if (obj == Infantry || obj == AirBalloons || obj == AirUnits || obj == Tanks || obj == Jeeps || obj == Motorcycles || obj == Objects || obj == BuyTowers || obj == GetDefeat || obj == GetVictory || obj == PassWave || obj == EquipTesla || obj == EquipLaser || obj == InviteFacebook || obj == AirStrike || obj == Robot)
            {
                AddAchievement(obj);
            }
            else if (obj == WinLevelEasy || obj == WinLevelNormal || obj == WinLevelHard)
            {
                AddAchievementWinMode(obj);
            }
        }

        ClearObjectList();
    }

    /// <summary>
    /// Maps a title to its decoded description text; any title not listed here returns
    /// string.Empty.
    /// </summary>
    public string GetDescription(string title)
    {
        if (title == Infantry)
        {
            return EncryptManager.decode("PxsNAg42B1cOSFwUMzwGLzpDc00IAA5PBgEcDhEB");
        }
        if (title == AirBalloons)
        {
            return EncryptManager.decode("MBcSGlwCGE4zSFETCFMVLzocczZMM0hMCRkCCBscEg==");
        }
        if (title == AirUnits)
        {
            return EncryptManager.decode("MBcSGlwCGE4zSFETCFMVLzocczZMM0hPAQdOEhobFR0=");
        }
        if (title == Tanks)
        {
            return EncryptManager.decode("MBcSGlwCGE4zSFETCFMVLzocczZMM0haCRsFFA==");
        }
        if (title == Jeeps)
        {
            return EncryptManager.decode("MBcSGlwCGE4zSFETCFMVLzocczZMM0hEDRAeFA==");
        }
        if (title == Motorcycles)
        {
            return EncryptManager.decode("MBcSGlwCGE4zSFETCFMVLzocczZMM0hDBwEBFRcLAgJLHg==");
        }
        if (title == Objects)
        {
            return EncryptManager.decode("MBcSGlwCGE4zSFETCFMVLzocczZMM0hLBhADDhEB");
        }
        if (title == BuyTowers)
        {
            return EncryptManager.decode("NgcYTnULWAgOGgkoNRUpKUwzDhkOGQ1cGw==");
        }
        if (title == WinLevelEasy)
        {
            return EncryptManager.decode("IxsPTnULWAgOGgkoNRUpKUwzDgEEGA1CG1UBCVQXAB1X");
        }
        if (title == WinLevelNormal)
        {
            return EncryptManager.decode("IxsPTnULWAgOGgkoNRUpKUwzDgEEGA1CG1UBCVQfBApHGAw=");
        }
        if (title == WinLevelHard)
        {
            return EncryptManager.decode("IxsPTnULWAgOGgkoNRUpKUwzDgEEGA1CG1UBCVQaABxK");
        }
        if (title == GetDefeat)
        {
            return EncryptManager.decode("MxcVTkoIBwsJWkguCF4SFFUPczYTMzMDNVUaDhkXEg==");
        }
        if (title == GetVictory)
        {
            return EncryptManager.decode("MxcVTlgEAhoHXBFVNQFNFAdaTzA6HDV1RShOEx0fBB0=");
        }
        if (title == PassWave)
        {
            return EncryptManager.decode("JBMSHQ42B1cOSFwUMzwGLzpDc00WDx5LGw==");
        }
        if (title == EquipTesla)
        {
            return EncryptManager.decode("MQMUB15NFQsbQglVGggDFxM=");
        }
        if (title == EquipLaser)
        {
            return EncryptManager.decode("MQMUB15NDQ8bSxpVGggDFxM=");
        }
        if (title == InviteFacebook)
        {
            return EncryptManager.decode("PRwXB1oIQSgJTQ0XAQgfUjoIFwsHWglzMwczPFkvQRpHAAQd");
        }
        if (title == AirStrike)
        {
            return EncryptManager.decode("IQEETm8EEz0cXAEeC0cvFFgISFkAMzNcNS5DOlQGCANLHg==");
        }
        if (title == Robot)
        {
            return EncryptManager.decode("PxsNAg42B1cOSFwUMzwGLzpDc00zAQpBHAY=");
        }
        return string.Empty;
    }

    /// <summary>
    /// Queues with level 0, which works for counting titles but never advances a win-level title,
    /// because 0 is never greater than a count.
    /// </summary>
    public void AddObject(string title)
    {
        AddObject(title, 0);
    }

    /// <summary>
    /// Overwrites the shared level, so when several titles are queued before a check, the last
    /// level given applies to all of them.
    /// </summary>
    public void AddObject(string title, int level)
    {
        this.level = level;
        objList.Add(title);
    }

    /// <summary>
    /// Runs the check over the whole queue, including titles queued earlier, not only this one.
    /// </summary>
    public void AddObjectAndCheck(string title)
    {
        AddObject(title);
        CheckAchievement();
    }

    public void ClearObjectList()
    {
        level = 0;
        objList.Clear();
    }

    /// <summary>
    /// Writes the shared per-title count as given, so a caller can store a value above a tier's
    /// target.
    /// </summary>
    public void SaveAchievement(string title, int total)
    {
        PlayerPrefs.SetInt(title, total);
    }

    /// <summary>
    /// Marks one tier as passed under a key made of a decoded prefix, the title and the tier id, so
    /// tiers of the same title get distinct keys.
    /// </summary>
    public void SetPassedAchievement(string title, int id)
    {
        PlayerPrefs.SetInt(EncryptManager.decode("BBMSHUsJPg==") + title + id, 1);
    }

    /// <summary>
    /// True only when the tier's flag key holds 1; a missing key reads as 0, so an unmarked tier
    /// reports false.
    /// </summary>
    public bool IsPassed(string title, int id)
    {
        return PlayerPrefs.GetInt(EncryptManager.decode("BBMSHUsJPg==") + title + id) == 1;
    }

    /// <summary>
    /// Deletes both the shared count key and the per-tier passed flag for each entry; a title
    /// shared by several tiers is deleted more than once, and the repeat deletions change nothing
    /// further.
    /// </summary>
    public void ResetAchievement()
    {
        foreach (AchivementGame achie in achieList)
        {
            PlayerPrefs.DeleteKey(achie.title);
            PlayerPrefs.DeleteKey(EncryptManager.decode("BBMSHUsJPg==") + achie.title + achie.id);
        }

        // Counts held in memory must be zeroed separately, because deleting the keys does not
        // change values that Start has already loaded.
        foreach (AchivementGame achie in achieList)
        {
            achie.currentNumber = 0;
        }

        ClearObjectList();
    }
}
