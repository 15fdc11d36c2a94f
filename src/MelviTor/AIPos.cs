/*
 * Guard point that fighters claim one at a time through busy.
 */
using UnityEngine;

namespace MelviTor {
    public class AIPos : MonoBehaviour {
        public bool busy;
    }
}
