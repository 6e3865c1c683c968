using System;
using System.Collections;

public static class AsyncLoader
{
    public static IEnumerator GetBytesAsync(string path, string method, Action<byte[]> done)
    {
        yield break;
    }
}
