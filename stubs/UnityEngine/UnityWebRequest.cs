// Stand-in for UnityEngine.Networking (Unity engine): web requests for file URLs, read from this machine's disk.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity's Result also has InProgress and ProtocolError, which this stub never reports.
        /// </summary>
        public enum Result
        {
            Success,
            ConnectionError,
            DataProcessingError
        }

        public string url;
        public DownloadHandler downloadHandler;
        public Result result { get; private set; }
        public string error { get; private set; }

        public UnityWebRequest()
        {
        }

        // A file URL is only read, whatever the method.
        public UnityWebRequest(string url, string method)
        {
            this.url = url;
        }

        /// <summary>
        /// Unlike Unity, which sends in the background, this reads the file before returning an
        /// operation already done; any URL that is not a file URL ends as a connection error.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                Uri uri = new Uri(url);
                if (!uri.IsFile)
                {
                    throw new IOException("Cannot connect to destination host");
                }
                downloadHandler.data = File.ReadAllBytes(uri.LocalPath);
                if (downloadHandler is DownloadHandlerTexture textureHandler)
                {
                    textureHandler.texture = new Texture2D(2, 2);
                    if (!textureHandler.texture.LoadImage(downloadHandler.data))
                    {
                        result = Result.DataProcessingError;
                        error = "Failed to decode texture";
                        return new UnityWebRequestAsyncOperation { isDone = true };
                    }
                }
                result = Result.Success;
            }
            catch (Exception exception) when (exception is IOException || exception is UriFormatException || exception is UnauthorizedAccessException)
            {
                result = Result.ConnectionError;
                error = exception.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        // The request lets go of its handler and the bytes it read.
        public void Dispose()
        {
            downloadHandler = null;
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerTexture() };
        }
    }
}
