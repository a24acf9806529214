/*
 * Bundle source that opens files by joining the relative path onto a root directory; Path.Combine
 * returns the second path unchanged when it is rooted.
 */
using System.IO;
using Client.BundleServices.Portable.Interfaces;

namespace Client.BundleServices.Classes
{
    public class DirectoryBundleSource : IBundleSource
    {
        private readonly string _path;

        public DirectoryBundleSource(string path)
        {
            _path = path;
        }

        public Stream OpenRead(string path) => File.OpenRead(Path.Combine(_path, path));
    }
}
