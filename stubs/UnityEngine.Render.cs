// Stand-in for Unity's drawing and screen side: Screen, Camera (orthographic), Sprite,
// SpriteRenderer, Canvas, CanvasGroup, and the audio classes (sounds are logged, not played).
using System.Linq;

namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class Screen
    {
        static int w = 1080, h = 1920;
        static ScreenOrientation locked = ScreenOrientation.AutoRotation;

        internal static void Reset()
        {
            w = 1080;
            h = 1920;
            locked = ScreenOrientation.AutoRotation;
        }

        // The device's size; an orientation locked against it turns the picture.
        public static void SetSize(int width, int height)
        {
            w = width;
            h = height;
        }

        static bool Turned
        {
            get
            {
                bool portrait = locked == ScreenOrientation.Portrait || locked == ScreenOrientation.PortraitUpsideDown;
                bool landscape = locked == ScreenOrientation.LandscapeLeft || locked == ScreenOrientation.LandscapeRight;
                return portrait && w > h || landscape && h > w;
            }
        }

        public static int width { get { return Turned ? h : w; } }
        public static int height { get { return Turned ? w : h; } }

        public static ScreenOrientation orientation
        {
            get { return locked != ScreenOrientation.AutoRotation ? locked : h >= w ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft; }
            set { locked = value; }
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Both conversions here treat the camera as orthographic with no rotation, whatever
        /// orthographic holds, while Unity projects in perspective where orthographic is false.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }

        /// <summary>
        /// loop is ignored: Play logs the clip once, while Unity keeps a looping source playing
        /// until it is stopped.
        /// </summary>
        public void Play()
        {
            PlayOneShot(clip);
        }

        // Heard (logged) unless muted.
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && volume > 0 && AudioListener.volume > 0) Debug.Log("sound " + clip.name);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}
