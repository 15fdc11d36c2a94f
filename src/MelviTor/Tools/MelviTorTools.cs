/*
 * Batch helpers that destroy or toggle many objects, plus a one-shot sound player built from a
 * temporary object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelviTor.Tools
{
    public static class MelviTorTools
    {
        public static void DestroyManyObject(List<GameObject> objects)
        {
            foreach (GameObject obj in objects)
            {
                // Destroy takes effect at frame end, and the list keeps its references.
                Object.Destroy(obj);
            }
        }

        public static void SetActivateManyObject(GameObject[] objects, bool active)
        {
            foreach (GameObject obj in objects)
            {
                obj.SetActive(active);
            }
        }

        /// <summary>
        /// Plays the clip from a new object at position, under parent when one is given.
        /// </summary>
        public static void PlaySoundAtPosition(AudioClip clip, Vector3 position, float volume, Transform parent)
        {
            GameObject sound = new GameObject("One shot audio");
            sound.transform.position = position;
            // SetParent keeps the world position just set; a null parent leaves the object at the
            // scene root.
            sound.transform.SetParent(parent);
            AudioSource source = sound.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            // The object is removed after clip.length seconds, once the clip has played through at
            // normal pitch.
            Object.Destroy(sound, clip.length);
        }
    }
}
