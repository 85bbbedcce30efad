// Stand-in for the game's file server: serves the files of a folder (the repo's data/ by default) under their relative paths, e.g. /T2048/Release/Android/DATA/monster.tp.
using System;
using System.IO;
using System.Net;

namespace T2048Servers
{
    public sealed class FileServer
    {
        private readonly string m_Root;

        public FileServer(string root)
        {
            m_Root = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        public HttpResponse Handle(HttpRequest request)
        {
            if (request.Method != "GET")
            {
                return HttpResponse.NotFound();
            }
            string path = request.Path;
            int query = path.IndexOf('?');
            if (query >= 0)
            {
                path = path.Substring(0, query);
            }
            string full = Path.GetFullPath(Path.Combine(m_Root, WebUtility.UrlDecode(path).TrimStart('/')));
            if (!full.StartsWith(m_Root, StringComparison.Ordinal) || !File.Exists(full))
            {
                return HttpResponse.NotFound();
            }
            return new HttpResponse { ContentType = "application/octet-stream", Body = File.ReadAllBytes(full) };
        }
    }
}
