/*
 * Picks a random footstep clip for a surface tag. The most recently awakened instance is exposed
 * through the static Instance field.
 */
using UnityEngine;

namespace MelviTor
{
public class AI_Sounds : MonoBehaviour {    	
    public static AI_Sounds Instance;
	public AudioClip[] FootstepsConcrete;
	public AudioClip[] FootstepsDirty;
	public AudioClip[] FootstepsForest;
	public AudioClip[] FootstepsGravel;
	public AudioClip[] FootstepsMetal;
	public AudioClip[] FootstepsWood;

    private void Awake()
    {
        Instance = this; 
    }
	
	public AudioClip SelectHitAudio(string HitTag)
	{
		AudioClip aToPlay = null;

		// Only the Concrete, Metal, Wood and Forest tags are matched. Any other tag, or a matched
		// tag whose array is empty, returns null. Random.Range with int bounds excludes the upper
		// bound, so a length of 4 yields an index from 0 to 3.
		switch(HitTag)
		{
		case "Concrete":
			if(FootstepsConcrete.Length > 0)
			{
				aToPlay = FootstepsConcrete[Random.Range(0, FootstepsConcrete.Length)];
			}
			break;
		case "Metal":
			if(FootstepsMetal.Length > 0)
			{
				aToPlay = FootstepsMetal[Random.Range(0, FootstepsMetal.Length)];
			}
			break;
		case "Wood":
			if(FootstepsWood.Length > 0)
			{
				aToPlay = FootstepsWood[Random.Range(0, FootstepsWood.Length)];
			}
			break;
		case "Forest":
			if(FootstepsForest.Length > 0)
			{
				aToPlay = FootstepsForest[Random.Range(0, FootstepsForest.Length)];
			}
			break;
		}

		return aToPlay;
	}
	
}
}
