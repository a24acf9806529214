/*
 * Opens bundles for offline use by looking up the cached content item, its lease, its subscription
 * and its bundle record. It then has the base manager open the bundle's local directory and sets
 * the master key on the bundle's key provider. A bundle whose cached device serial is "DEMO" gets
 * its key from the demo key provider. Any other bundle gets its key from a software key service,
 * using the lease license and the bundle signature. Bind and Unbind call the lease provider and
 * copy the result into the cache as license data and device serial, which Open then reads. Delete
 * unbinds, closes any open instance and removes the cached bundle record, in that order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Client.BundleServices.Portable.Classes;
using Client.BundleServices.Portable.Helpers;
using Client.BundleServices.Portable.Interfaces;
using Client.BundleServices.Portable.Interfaces.BundleDownload;
using Client.Core.Portable.Enums;
using Client.Core.Portable.Exceptions.NotFound;
using Client.Core.Portable.Interfaces;
using Client.Core.Portable.Interfaces.Cache;
using Client.Core.Portable.Models;
using Client.DataProviders.Portable.Interfaces;
using Client.Security.Portable.Exceptions;
using Client.Security.Portable.Interfaces;
using Portable.Core.Models;
using Client.Core.Portable.Interfaces.Cache.Entities;

namespace Client.BundleServices.Android.Classes
{
    public class StandaloneBundleManager : BundleManager, IStandaloneBundleManager
    {
        readonly ICacheContextFactory _cacheContextFactory;
        private readonly ISoftwareKeyServiceFactory _softwareKeyServiceFactory;
        private readonly IAppEnvironment _appEnvironment;
        private readonly ILeaseProvider _leaseProvider;
        private readonly IDemoMasterKeyProvider _demoMasterKeyProvider;

        public StandaloneBundleManager(IBundleDownloadSessionFactory sessionFactory, 
            IBundleSourceFactory sourceFactory, 
            IKeyProviderFactory keyProviderFactory, 
            ICryptorFactory cryptorFactory,
            IAttributeSerializerFactory serializerFactory,
            ICacheContextFactory cacheContextFactory, 
            ISoftwareKeyServiceFactory softwareKeyServiceFactory, 
            IAppEnvironment appEnvironment, 
            ILeaseProvider leaseProvider,
            IDemoMasterKeyProvider demoMasterKeyProvider) 
            : base(sessionFactory, sourceFactory, keyProviderFactory, cryptorFactory, serializerFactory)
        {
            _cacheContextFactory = cacheContextFactory;
            _softwareKeyServiceFactory = softwareKeyServiceFactory;
            _appEnvironment = appEnvironment;
            _leaseProvider = leaseProvider;
            _demoMasterKeyProvider = demoMasterKeyProvider;
        }

        /// <summary>
        /// The cache context is used across awaits inside the using block, and the attribute
        /// silences the analyzer warning about that. Note that this method overwrites the caller's
        /// request: ContentItemTitle, Path and SourceType are all changed.
        /// </summary>
        [SuppressMessage("ReSharper", "AccessToDisposedClosure")]
        public override async Task<IBundle> Open(BundleRequest request)
        {
            // A bundle already found by the base Get for this BaseUri is returned as is, without
            // reading the cache or setting a key again.
            var bundle = Get(request.BaseUri);
            if (bundle != null) return bundle;

            // Zip requests skip the cache lookups and the master key setup and go straight to the
            // base manager.
            if (request.SourceType == BundleSourceType.Zip) 
                return await base.Open(request);

            using(var cache = _cacheContextFactory.Create())
            {
                var contentItem = cache.GetContentItem(request.ContentItemId);
                if (contentItem == null) throw new CachedContentItemNotFoundException();

                request.ContentItemTitle = contentItem.Title;

                // Each missing record in the chain (content item, lease, subscription, bundle)
                // throws its own not-found exception before anything is opened.
                var lease = cache.GetActualLeaseForContentItem(contentItem.Id);
                if (lease == null)
                    throw new CachedLeaseNotFoundException();

                var subscription = cache.GetSubscription(lease.SubscriptionId);
                if (subscription == null) throw new CachedSubscriptionNotFoundException();

                var cachedBundle = cache.GetBundle(lease.SubscriptionId, lease.Id, request.ContentItemId);
                if (cachedBundle == null) throw new CachedBundleNotFoundException();

                // The cached LocalPath is mapped to a device path, and the source type is switched
                // so that the source factory builds a directory source for it.
                request.Path = _appEnvironment.MapPath(cachedBundle.LocalPath);
                request.SourceType = BundleSourceType.SandboxDirectory;
                // The bundle is opened before the key checks below; if one of them throws, this
                // bundle is never passed to Add.
                bundle = await base.Open(request);

                // "DEMO" is the serial that Bind stores for demo content items, so this branch
                // separates demo bundles from licensed ones.
                if (cachedBundle.DeviceSn != "DEMO")
                {
                    if (subscription.SoftwareKeyData == null) throw new NoSoftwareKeyAttachedException();
                    if (lease.License == null) throw new NoLicenseAttachedException();
                    if (cachedBundle.Signature == null) throw new NoBundleSignatureAttached();

                    var skService = _softwareKeyServiceFactory.Create(subscription.SoftwareKeyData);

                    // The cast throws InvalidCastException if the key provider does not implement
                    // IMasterKeyContainer.
                    var masterKey = await skService.ReadMasterKey(lease.License, cachedBundle.Signature);
                    ((IMasterKeyContainer)bundle.KeyProvider).MasterKey = masterKey;
                }
                else
                {
                    ((IMasterKeyContainer)bundle.KeyProvider).MasterKey = _demoMasterKeyProvider.GetDemoKey(cachedBundle.Signature);
                }
            }

            // The bundle is registered only after its master key has been set, so a later Get
            // never returns a keyless bundle.
            Add(bundle);

            return bundle;
        }

        /// <summary>
        /// The lease provider is called first, so if that call throws, the cached license and
        /// device serial stay as they were.
        /// </summary>
        public async Task Unbind(ICacheContext cache, string subscriptionId, string leaseId, string contentItemId)
        {
            await _leaseProvider.Unbind(subscriptionId, leaseId);

            cache.DetachLicense(subscriptionId, leaseId);
            cache.SetBundleDeviceSN(subscriptionId, leaseId, contentItemId, null);
        }

        /// <summary>
        /// Demo content items bind with the key id "DEMO", and all other items use the
        /// subscription's software key id. The returned device serial is written both to the
        /// lease's KeySN and to the bundle record.
        /// </summary>
        public async Task<LeaseBindInfo> Bind(ICacheContext cache, string subscriptionId, string leaseId, string contentItemId)
        {
            var subscription = cache.GetSubscription(subscriptionId);
            var contentItem = cache.GetContentItem(contentItemId);
            var bindInfo = await _leaseProvider.Bind(subscriptionId, leaseId, !contentItem.IsDemo ? subscription.SoftwareKeyId : "DEMO");
            
            var license = await  _leaseProvider.GetLicense(subscriptionId, leaseId);
            if (license == null) throw new NoLicenseException();

            // The license comes back as base64 text; Convert throws FormatException if it is
            // malformed, and in that case nothing is written to the cache.
            var licenseData = Convert.FromBase64String(license.Data);

            cache.AttachLicense(subscriptionId, leaseId, licenseData);

            var leaseToSave = cache.GetLease(subscriptionId, leaseId);
            leaseToSave.KeySN = bindInfo.DeviceSerialNumber;
            cache.SaveLease(leaseToSave, subscriptionId);

            cache.SetBundleDeviceSN(subscriptionId, leaseId, contentItemId, bindInfo.DeviceSerialNumber);

            return bindInfo;
        }

        protected void CloseBundleIfOpen(string contentItemId)
        {
            // The open bundle is found by the service URI built from the content item id, not by
            // the request's BaseUri.
            var bundleId = BundleUriHelper.BundleUriForService(contentItemId);
            var bundle = Get(bundleId);
            if (bundle != null)
            {
                Close(bundle);
            }
        }

        /// <summary>
        /// Unbinding and closing happen before the record lookup, so a missing record still throws
        /// after the lease has already been unbound.
        /// </summary>
        public async Task Delete(ICacheContext cache, string subscriptionId, string leaseId, string contentItemId)
        {
            await Unbind(cache, subscriptionId, leaseId, contentItemId);

            CloseBundleIfOpen(contentItemId);

            var bundleToDelete = cache.GetBundle(subscriptionId, leaseId, contentItemId);
            if (bundleToDelete == null) throw new CachedBundleNotFoundException();

            cache.DeleteBundle(bundleToDelete);
        }
    }
}
