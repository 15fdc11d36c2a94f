/*
 * Holds the CityHudObj list of game objects, which starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelviTor
{
    public class PedestrianManager : MonoBehaviour
    {
        public List<GameObject> CityHudObj = new List<GameObject>();
    }
}
