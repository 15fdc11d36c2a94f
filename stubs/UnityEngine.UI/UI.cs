// Stand-in for the game engine's UI elements: they keep the values they are given.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }
}
