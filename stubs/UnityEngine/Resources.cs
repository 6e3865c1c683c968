// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): assets from the Resources folder beside the
// program (src/Assets/Resources/, copied by the build); a missing asset gives null.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path))
                {
                    continue;
                }
                bool isImage = Array.IndexOf(imageExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
                if (isImage && type.IsAssignableFrom(typeof(Texture2D)))
                {
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(File.ReadAllBytes(file));
                    texture.name = Path.GetFileName(path);
                    return texture;
                }
                if (!isImage && type.IsAssignableFrom(typeof(TextAsset)))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation comes back already done; in Unity the unloading runs asynchronously
            // and isDone turns true only once it has finished.
            return new AsyncOperation { isDone = true };
        }
    }
}
