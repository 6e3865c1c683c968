// Stand-in for UnityEngine.ImageConversion (Unity engine): PNG and JPG through StbImageSharp and StbImageWriteSharp.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class ImageConversion
    {
        /// <summary>
        /// Unity also has a LoadImage overload with a markNonReadable flag; this stub has only this
        /// one.
        /// </summary>
        public static bool LoadImage(this Texture2D texture, byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (System.Exception)
            {
                return false;
            }
            texture.Resize(image.Width, image.Height);
            Color32[] pixels = new Color32[image.Width * image.Height];
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    // Image rows run top-down, Unity's bottom-up.
                    int i = ((image.Height - 1 - y) * image.Width + x) * 4;
                    pixels[y * image.Width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            texture.SetPixels32(pixels);
            return true;
        }

        public static byte[] EncodeToPNG(this Texture2D texture)
        {
            return Encode(texture, (writer, data, stream) => writer.WritePng(data, texture.width, texture.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream));
        }

        /// <summary>
        /// This stub has only the overload with a quality; Unity also has EncodeToJPG without one,
        /// which uses 75.
        /// </summary>
        public static byte[] EncodeToJPG(this Texture2D texture, int quality)
        {
            return Encode(texture, (writer, data, stream) => writer.WriteJpg(data, texture.width, texture.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality));
        }

        static byte[] Encode(Texture2D texture, System.Action<ImageWriter, byte[], Stream> write)
        {
            Color32[] pixels = texture.GetPixels32();
            byte[] data = new byte[pixels.Length * 4];
            for (int y = 0; y < texture.height; y++)
            {
                for (int x = 0; x < texture.width; x++)
                {
                    Color32 c = pixels[(texture.height - 1 - y) * texture.width + x];
                    int i = (y * texture.width + x) * 4;
                    data[i] = c.r;
                    data[i + 1] = c.g;
                    data[i + 2] = c.b;
                    data[i + 3] = c.a;
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                write(new ImageWriter(), data, stream);
                return stream.ToArray();
            }
        }
    }
}
