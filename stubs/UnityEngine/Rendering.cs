// Stand-in for the game engine's assets, renderers, text meshes and audio: they keep the values
// they are given; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second unless this is set, unlike Unity, where the length comes
        /// from the clip's own audio.
        /// </summary>
        public float length = 1f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        private bool ownMaterial;

        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    sharedMaterial.name += " (Instance)";
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField]
        private List<Vector3> positions = new List<Vector3>();
        private float startWidth;
        private float endWidth;

        public int positionCount
        {
            get { return positions.Count; }
        }

        public void SetVertexCount(int count)
        {
            while (positions.Count < count)
            {
                positions.Add(Vector3.zero);
            }
            positions.RemoveRange(count, positions.Count - count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Count)
            {
                SetVertexCount(index + 1);
            }
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        private float startedAt = float.NegativeInfinity;

        // Playing for the clip's length after Play.
        public bool isPlaying
        {
            // Play ends by the scaled Time.time, so a slower timeScale lengthens it here, while
            // Unity's audio plays on regardless of timeScale.
            get { return clip != null && Time.time < startedAt + clip.length; }
        }

        public void Play()
        {
            startedAt = Time.time;
        }
    }
}
