/*
 * Tracks open bundles by base URI and builds new ones from a request through the injected source
 * and key-provider factories. Open neither reads nor fills the map, so a caller registers a bundle
 * with Add, finds it with Get and removes it with Close.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Client.BundleServices.Portable.Interfaces;
using Client.BundleServices.Portable.Interfaces.BundleDownload;
using Client.Core.Portable.Models;

namespace Client.BundleServices.Portable.Classes
{
    public class BundleManager
    {
        private readonly IBundleSourceFactory _sourceFactory;
        private readonly IKeyProviderFactory _keyProviderFactory;
        private readonly Dictionary<string, IBundle> _bundles = new Dictionary<string, IBundle>();

        public BundleManager(IBundleDownloadSessionFactory sessionFactory,
            IBundleSourceFactory sourceFactory,
            IKeyProviderFactory keyProviderFactory,
            ICryptorFactory cryptorFactory,
            IAttributeSerializerFactory serializerFactory)
        {
            _sourceFactory = sourceFactory;
            _keyProviderFactory = keyProviderFactory;
        }

        public virtual Task<IBundle> Open(BundleRequest request)
        {
            IBundle bundle = new Bundle(request.BaseUri, _sourceFactory.Create(request), _keyProviderFactory.Create());
            return Task.FromResult(bundle);
        }

        /// <summary>
        /// Returns null when nothing is registered under the URI; a null URI makes the dictionary
        /// throw.
        /// </summary>
        public IBundle Get(string baseUri) => _bundles.TryGetValue(baseUri, out var bundle) ? bundle : null;

        /// <summary>
        /// A bundle whose base URI is already registered replaces the earlier one.
        /// </summary>
        public void Add(IBundle bundle) => _bundles[bundle.BaseUri] = bundle;

        public void Close(IBundle bundle) => _bundles.Remove(bundle.BaseUri);
    }
}
