/*
 * Read-only record that pairs a bundle's base URI with the source its files are read from and the
 * key provider that belongs to it.
 */
using Client.BundleServices.Portable.Interfaces;

namespace Client.BundleServices.Portable.Classes
{
    public class Bundle : IBundle
    {
        public Bundle(string baseUri, IBundleSource source, IKeyProvider keyProvider)
        {
            BaseUri = baseUri;
            Source = source;
            KeyProvider = keyProvider;
        }

        public string BaseUri { get; }
        public IBundleSource Source { get; }
        public IKeyProvider KeyProvider { get; }
    }
}
