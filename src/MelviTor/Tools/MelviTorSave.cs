/*
 * Thin static wrappers over PlayerPrefs, adding bools stored as the ints 1 and 0.
 */
using UnityEngine;

namespace MelviTor.Tools.SaveSystem
{
    /// <summary>
    /// Saved values, kept in PlayerPrefs.
    /// </summary>
    public static class MelviTorSave
    {
        public static bool GetBool(string key)
        {
            // Only a stored 1 reads true. A missing key reads 0 and so false, and the int and
            // float getters likewise return 0 for it.
            return PlayerPrefs.GetInt(key) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static float GetFloat(string key)
        {
            return PlayerPrefs.GetFloat(key);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }
    }
}
