// Stand-in for StandaloneFileBrowser (SFB plug-in): the open-file dialog answers with the path that the person
// gave the host for it (the host's `file` command), or with nothing.
using System.Collections.Generic;

namespace SFB
{
    public struct ExtensionFilter
    {
        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
        }
    }

    public static class StandaloneFileBrowser
    {
        internal static readonly Queue<string> answers = new Queue<string>();

        // The person's answer to the next open-file dialog.
        public static void Answer(string path)
        {
            answers.Enqueue(path);
        }

        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            return answers.Count > 0 ? new[] { answers.Dequeue() } : new string[0];
        }
    }
}
