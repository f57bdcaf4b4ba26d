// Stand-in for Unity: cameras, renderers, textures and sound. Nothing is drawn or heard; Player.Show
// prints what would be.
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's camera, renderers, textures and audio as plain fields; Camera converts
    /// screen and world points with a pinhole projection built from fieldOfView, the Screen size
    /// and its own transform.
    /// </summary>
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f, farClipPlane = 1000f, fieldOfView = 60f;
        public RenderTexture targetTexture;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        // Half the height of the view at depth 1.
        float HalfHeight => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);

        /// <summary>position.z is the depth in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight * position.z, w = h * Screen.width / Screen.height;
            return transform.position + transform.rotation * new Vector3((position.x / Screen.width * 2f - 1f) * w, (position.y / Screen.height * 2f - 1f) * h, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight * local.z, w = h * Screen.width / Screen.height;
            return new Vector3((local.x / w + 1f) / 2f * Screen.width, (local.y / h + 1f) / 2f * Screen.height, local.z);
        }

        /// <summary>Renders nothing: the renderer is a stand-in.</summary>
        public void Render() { }
    }

    public class Material : Object { }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float playbackSpeed = 1f;
    }

    public class LineRenderer : Component
    {
        public Material material;
        internal Vector3 start, end;

        public void SetPosition(int index, Vector3 position)
        {
            if (index == 0)
                start = position;
            else
                end = position;
        }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
    }

    /// <summary>A blank placeholder with no samples.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>A source is playing for its clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        internal AudioClip playing;
        float until;

        public bool isPlaying => Time.time < until;

        public void Play() => PlayOneShot(clip, 1f);

        public void Stop() => until = 0f;

        /// <summary>
        /// Ignores volumeScale and replaces whatever the source was playing, unlike Unity, where a
        /// one-shot plays at that volume alongside the current sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            playing = clip;
            until = Time.time + clip.length;
        }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public int width, height, depth;
        public bool enableRandomWrite;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        /// <summary>
        /// Allocates nothing and always returns true, unlike Unity, which creates the texture on
        /// the GPU.
        /// </summary>
        public bool Create() => true;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>The active render texture is blank, since nothing renders, and so the pixels stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
            return stream.ToArray();
        }
    }
}
