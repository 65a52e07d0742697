/*
 * Keeps cross-scene state in static fields and stores level unlocks, best star counts, the
 * language, a restart count and a rated flag in PlayerPrefs, saving after every write. Level keys
 * are a prefix followed by the level ID, so level 2's stars use the star prefix plus 2.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
    private static string unlockPrefix = "minga_unlocked";
    private static string starPrefix = "minga_star";
    private static string langPrefix = "minga_lang";
    public static string currentLang = "ENG";
    public static int numOfRestarts = 2;

    public static int currentLevel;
    public static int numOfBackToMenuClicks;
    public static bool showLevelSelectMenu;
    public static bool isFreeRestartsGiven;
    public static int numGamesPlayed;
    public static bool IsLevelUnlocked(int lvlID)
    {
        // Level 0 counts as unlocked without any stored key.
        if(lvlID == 0)
        {
            return true;
        }
        return PlayerPrefs.GetInt(unlockPrefix + lvlID, 0) == 1;
    }

    public static int NumStarsGot(int lvlID)
    {
        return PlayerPrefs.GetInt(starPrefix + lvlID, 0);
    }

    /// <summary>
    /// Keeps only the best result: saving 1 star over a stored 2 changes nothing.
    /// </summary>
    public static void SaveNumStarsGot(int lvlID, int numStars)
    {
        int previousNumStars = NumStarsGot(lvlID);
        if(numStars > previousNumStars)
        {
            PlayerPrefs.SetInt(starPrefix + lvlID, numStars);
            PlayerPrefs.Save();
        }
    }

    public static void UnlockLevel(int lvlID)
    {
        PlayerPrefs.SetInt(unlockPrefix + lvlID, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, including language, restarts and the rated flag.
    /// </summary>
    public static void ClearSaveData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public static void SetLanguage(string langString)
    {
        PlayerPrefs.SetString(langPrefix, langString);
        PlayerPrefs.Save();
    }

    public static void InitLanguage()
    {
        // Falls back to "ENG" when nothing is stored; SetLanguage only writes the key, so
        // currentLang changes on the next call here.
        currentLang = PlayerPrefs.GetString(langPrefix, "ENG");
        Debug.Log("currentLang is " + currentLang);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static int GetNumOfRestarts()
    {
        return PlayerPrefs.GetInt("numofrestarts", 0);
    }

    /// <summary>
    /// Adds to the stored count rather than the static field, then copies the sum into
    /// numOfRestarts.
    /// </summary>
    internal static void AddNumOfRestarts(int numRestartsToAdd)
    {
         int prevNumOfRestarts = PlayerPrefs.GetInt("numofrestarts", 0);
         prevNumOfRestarts += numRestartsToAdd;
         numOfRestarts = prevNumOfRestarts;
         PlayerPrefs.SetInt("numofrestarts", numOfRestarts);
         PlayerPrefs.Save();
    }

    internal static void RestartUsed()
    {
        int prevNumOfRestarts = PlayerPrefs.GetInt("numofrestarts", 0);
         
        prevNumOfRestarts--;
        numOfRestarts = prevNumOfRestarts;
         PlayerPrefs.SetInt("numofrestarts", numOfRestarts);
         PlayerPrefs.Save();
    }

    internal static bool IsRated()
    {
        return PlayerPrefs.GetInt("israted", 0) == 1;
    }

    internal static void SetGameRated()
    {
        PlayerPrefs.SetInt("israted", 1);
         PlayerPrefs.Save();

    }

}
