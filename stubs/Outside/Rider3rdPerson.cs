// Stand-in for the horse-riding rider: dismounting puts the rider down at the given point.
using UnityEngine;

public class Rider3rdPerson : MonoBehaviour
{
    public void DisableMounting(Vector3 position)
    {
        transform.position = position;
    }
}
