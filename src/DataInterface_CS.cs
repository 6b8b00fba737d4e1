/*
 * Stores ints and bools in PlayerPrefs and saves to disk after each write; bools are kept as the
 * ints 1 or 0.
 */
using UnityEngine;

public class DataInterface_CS : MonoBehaviour {

    //save function
    public static void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
        // Saving right away writes the value to disk without waiting for the application to quit.
        PlayerPrefs.Save();

    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SetBool(string key, bool val)
    {
        if (val)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
           
        }
        PlayerPrefs.Save();
    }
    //load functions
    public static bool GetBool(string key)
    {
        // A missing key reads as 0, so it gives false, as does any value other than 1.
        if (PlayerPrefs.GetInt(key) == 1)
            return true;
        else
            return false;
    }

}
