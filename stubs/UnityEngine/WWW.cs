// Stand-in for the Unity engine's WWW. A file:// address reads the file; any other address ends
// at once with `error` set and empty `text`: these machines reach no network.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        public readonly string url;
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            this.url = url;
            text = "";
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (File.Exists(path))
                    text = File.ReadAllText(path);
                else
                    error = "Couldn't open file " + path;
            }
            else
                error = "Cannot connect to destination host";
        }

        public Texture2D texture
        {
            get { return new Texture2D(0, 0); }
        }

        public void Dispose()
        {
        }
    }
}
