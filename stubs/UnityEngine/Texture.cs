// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture (Unity engine): pixels held in memory.
// Rendering is not rebuilt: a RenderTexture stays blank, and ReadPixels reads blank pixels.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public enum FilterMode
    {
        Bilinear,
        Trilinear
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // The format and mip-chain arguments are ignored; pixels are always held as Color32.
            Resize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, int mipCount, bool linear)
        {
            Resize(width, height);
        }

        internal void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            // Any length other than width*height throws here, a longer array included; Unity
            // rejects only arrays shorter than width*height.
            if (colors.Length != pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Array.Copy(colors, pixels, colors.Length);
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x;
                    int py = destY + y;
                    if (px >= 0 && py >= 0 && px < width && py < height)
                    {
                        pixels[py * width + px] = new Color32(0, 0, 0, 255);
                    }
                }
            }
        }

        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }
}
