// Stand-in for the Unity engine (not Unity itself): a plain renderer that fills a camera's target
// with its background colour, real JPEG encoding, UI components, events and web requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32, Default }
    public enum TextureFormat { ARGB32, RGB24 }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public int width, height, depth, antiAliasing = 1;
        public RenderTextureFormat format;
        internal Color[] pixels;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public void Release() => pixels = null;
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);

        /// <summary>
        /// Only fills the target with backgroundColor, unlike Unity, which renders the scene the
        /// camera sees.
        /// </summary>
        public void Render()
        {
            if (targetTexture != null)
                targetTexture.pixels = Enumerable.Repeat(backgroundColor, targetTexture.width * targetTexture.height).ToArray();
        }
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        readonly Color[] pixels;

        /// <summary>
        /// format and mipChain are ignored and every texture keeps plain Color pixels with no
        /// mipmaps, unlike Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Copies from RenderTexture.active.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (int y = 0; y < source.height; y++)
                for (int x = 0; x < source.width; x++)
                    pixels[(destY + y) * width + destX + x] = from.pixels[((int)source.y + y) * from.width + (int)source.x + x];
        }

        public byte[] EncodeToJPG(int quality)
        {
            var data = pixels.SelectMany(c => new[] { c.r, c.g, c.b }).Select(v => (byte)(Mathf.Clamp01(v) * 255)).ToArray();
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(data, width, height, ColorComponents.RedGreenBlue, stream, quality);
                return stream.ToArray();
            }
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }
    public class RawImage : Graphic { }

    public class Selectable : MonoBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable = true;
        /// <summary>
        /// Starts as None, the enum's first value, unlike Unity, whose Selectable starts with
        /// ColorTint.
        /// </summary>
        public Transition transition;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToList())
                listener();
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation
    {
        public volatile bool isDone;
    }

    public class DownloadHandler
    {
        public byte[] data;
    }

    /// <summary>
    /// A real HTTP GET, run in the background.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        string url;
        public DownloadHandler downloadHandler = new DownloadHandler();
        public bool isHttpError, isNetworkError;
        public string error;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public void Dispose() => downloadHandler.data = null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            Task.Run(() =>
            {
                try
                {
                    using (var client = new WebClient())
                        downloadHandler.data = client.DownloadData(url);
                }
                catch (WebException e)
                {
                    isHttpError = (int?)(e.Response as HttpWebResponse)?.StatusCode >= 400;
                    isNetworkError = !isHttpError;
                    error = e.Message;
                }
                operation.isDone = true;
            });
            return operation;
        }
    }
}
