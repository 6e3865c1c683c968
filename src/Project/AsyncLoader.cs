/*
 * Coroutine that reads a local path through UnityWebRequest, using a file URL and the given
 * method. It hands the bytes to done, or null on any failure, and then disposes the request. It
 * only runs when iterated, for example by StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine.Networking;

public static class AsyncLoader
{
    public static IEnumerator GetBytesAsync(string path, string method, Action<byte[]> done)
    {
        string url = "file://" + path;

        UnityWebRequest request = new UnityWebRequest(url, method);
        request.downloadHandler = new DownloadHandlerBuffer();

        yield return request.SendWebRequest();

        if (request.result == UnityWebRequest.Result.Success)
        {
            done(request.downloadHandler.data);
        }
        else
        {
            done(null);
        }
        request.Dispose();
    }
}
