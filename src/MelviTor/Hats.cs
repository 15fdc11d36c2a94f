using MelviTor.Tools.SaveSystem;
using UnityEngine;

namespace MelviTor
{
    /// <summary>
    /// Hat objects by id; one is worn at a time.
    /// </summary>
    public class Hats : MonoBehaviour
    {
        public GameObject[] Hat;

        public void SetHats(int id)
        {
            for (int i = 0; i < Hat.Length; i++)
            {
                Hat[i].SetActive(i == id);
            }
            MelviTorSave.SetInt("HatsID", id);
        }
    }
}
