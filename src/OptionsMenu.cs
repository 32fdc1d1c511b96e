/*
 * Reads the saved mouse sensitivity and graphics flag, keeping the current values when none are
 * saved.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour
{
    public static void LoadConfig()
    {
        OH.oh.mouseSens = PlayerPrefs.GetFloat("mouseSens", OH.oh.mouseSens);
        OH.oh.gfx = PlayerPrefs.GetInt("gfx", OH.oh.gfx ? 1 : 0) == 1;
    }
}
