// Part of the Unity engine stand-in: textures (pixels, JPEG/PNG through Stb), the device camera, materials.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        private static readonly List<WeakReference<Texture>> all = new List<WeakReference<Texture>>();

        internal Texture()
        {
            Track(this);
        }

        public int width { get; internal set; }
        public int height { get; internal set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        internal static void Track(Texture texture)
        {
            if (texture != null)
            {
                all.Add(new WeakReference<Texture>(texture));
            }
        }

        internal static List<Texture> Loaded()
        {
            List<Texture> found = new List<Texture>();
            all.RemoveAll(w =>
            {
                Texture t;
                return !w.TryGetTarget(out t) || t.destroyed;
            });
            foreach (WeakReference<Texture> w in all)
            {
                Texture t;
                if (w.TryGetTarget(out t))
                {
                    found.Add(t);
                }
            }
            return found;
        }
    }

    /// <summary>
    /// RGBA pixels, rows bottom-up as in Unity.
    /// </summary>
    public sealed class Texture2D : Texture
    {
        internal byte[] pixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            // The format and mipmap arguments are ignored, so the pixels are always RGBA, whereas
            // Unity stores the texture in the requested format.
            Resize(width, height);
        }

        private void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new byte[w * h * 4];
        }

        /// <summary>
        /// Reads a rect of the screen (or of RenderTexture.active): a blank, opaque black frame.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int tx = destX + x;
                    int ty = destY + y;
                    if (tx < width && ty < height)
                    {
                        int i = (ty * width + tx) * 4;
                        pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
                        pixels[i + 3] = 255;
                    }
                }
            }
        }

        /// <summary>
        /// This body is empty because no GPU copy exists here, whereas Unity uploads the changed
        /// pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToJPG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(Flipped(pixels, width, height), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Decodes a PNG or JPEG into this texture (resized to the image); false if it is no image.
        /// </summary>
        internal bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                pixels = Flipped(image.Data, width, height);
                return true;
            }
            catch (Exception)
            {
                Resize(8, 8);
                return false;
            }
        }

        private static byte[] Flipped(byte[] data, int w, int h)
        {
            byte[] result = new byte[data.Length];
            int row = w * 4;
            for (int y = 0; y < h; y++)
            {
                Buffer.BlockCopy(data, y * row, result, (h - 1 - y) * row, row);
            }
            return result;
        }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }
    }

    /// <summary>
    /// The device camera: plays when its device exists, with blank frames.
    /// </summary>
    public sealed class WebCamTexture : Texture
    {
        private static WebCamDevice[] deviceList = { new WebCamDevice("Back Camera", false), new WebCamDevice("Front Camera", true) };
        private readonly int requestedWidth;
        private readonly int requestedHeight;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            width = 16;
            height = 16;
        }

        public static WebCamDevice[] devices
        {
            get { return (WebCamDevice[])deviceList.Clone(); }
            // Unity's devices property is read-only; the host may set it here, and null becomes an
            // empty list.
            set { deviceList = value ?? new WebCamDevice[0]; }
        }

        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// This is always 0 here, whereas Unity reports the camera's rotation.
        /// </summary>
        public int videoRotationAngle { get { return 0; } }

        public bool videoVerticallyMirrored { get { return false; } }

        public void Play()
        {
            isPlaying = Array.Exists(deviceList, d => d.name == deviceName);
            if (isPlaying)
            {
                // The requested size is taken exactly here, whereas Unity picks the closest size
                // the device supports.
                width = requestedWidth;
                height = requestedHeight;
            }
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public struct WebCamDevice
    {
        public WebCamDevice(string name, bool isFrontFacing)
        {
            this.name = name;
            this.isFrontFacing = isFrontFacing;
        }

        public string name { get; }
        public bool isFrontFacing { get; }
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public sealed class Shader : Object
    {
        private Shader()
        {
        }

        /// <summary>
        /// A new shader is returned for any name here, whereas Unity returns null when no shader of
        /// that name exists.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public sealed class Material : Object
    {
        public Material(Shader shader)
        {
            name = shader == null ? "" : shader.name;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class Font : Object
    {
    }

    public sealed class GUITexture : Behaviour
    {
    }
}
