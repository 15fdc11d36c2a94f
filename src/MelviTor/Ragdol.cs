/*
 * On Start, finds the GameManager in the scene and registers this GameObject as its ragdoll.
 */
using UnityEngine;

namespace MelviTor
{
public class Ragdol : MonoBehaviour
{
    GameManager _gamemanager;
    void Start()
    {
        _gamemanager = FindObjectOfType<GameManager>();
        _gamemanager.ragdoll = this.gameObject;
    }

}
}
