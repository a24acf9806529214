/*
 * Bundle source over a zip archive that is opened for reading once, in the constructor; each
 * OpenRead opens a stream on the entry with the given name.
 */
using System.IO;
using System.IO.Compression;
using Client.BundleServices.Portable.Interfaces;

namespace Client.BundleServices.Classes
{
    public class ZipBundleSource : IBundleSource
    {
        private readonly ZipArchive _archive;

        public ZipBundleSource(string path)
        {
            _archive = ZipFile.OpenRead(path);
        }

        public Stream OpenRead(string path) => _archive.GetEntry(path).Open();
    }
}
