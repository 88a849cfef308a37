using UnityEngine;

/// <summary>
/// The player's progress. Init reads it through PlayerPrefs, with defaults where nothing is saved
/// (no cash, only vehicle 0 unlocked and current, first launch), and SaveValues writes it back.
/// instantiatedGameObject guards the play screen manager for this run only and is not saved.
/// </summary>
public class PlayerInfo
{
    public static int totalCash;
    public static int[] unlockedVehicles = new int[7];
    public static int currentVehicle;
    public static bool isGameStartedForFirstTime = true;
    public static bool instantiatedGameObject;

    public static void Init()
    {
        totalCash = PlayerPrefs.GetInt("totalCash", 0);
        for (int i = 0; i < unlockedVehicles.Length; i++)
        {
            unlockedVehicles[i] = PlayerPrefs.GetInt("unlockedVehicle" + i, i == 0 ? 1 : 0);
        }
        currentVehicle = PlayerPrefs.GetInt("currentVehicle", 0);
        isGameStartedForFirstTime = PlayerPrefs.GetInt("isGameStartedForFirstTime", 1) == 1;
    }

    public static void SaveValues()
    {
        PlayerPrefs.SetInt("totalCash", totalCash);
        for (int i = 0; i < unlockedVehicles.Length; i++)
        {
            PlayerPrefs.SetInt("unlockedVehicle" + i, unlockedVehicles[i]);
        }
        PlayerPrefs.SetInt("currentVehicle", currentVehicle);
        PlayerPrefs.SetInt("isGameStartedForFirstTime", isGameStartedForFirstTime ? 1 : 0);
        PlayerPrefs.Save();
    }
}
