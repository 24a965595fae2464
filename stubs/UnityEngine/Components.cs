// Stand-in for the Unity engine (not Unity itself): the components, coroutine yields and web requests that the game's scripts use.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    // An HTTP GET through .NET's HttpClient, which follows the standard proxy setting.
    public class WWW
    {
        private readonly Task<byte[]> request;

        public WWW(string url)
        {
            request = new HttpClient().GetByteArrayAsync(url);
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public byte[] bytes
        {
            get { return request.Status == TaskStatus.RanToCompletion ? request.Result : new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        // Takes the size from the PNG header.
        public void LoadImageIntoTexture(Texture2D texture)
        {
            byte[] png = bytes;
            if (png.Length < 24)
                return;
            texture.width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
            texture.height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
        }
    }
}
