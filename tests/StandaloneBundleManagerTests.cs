/*
 * Exercises the standalone bundle manager against NSubstitute fakes of the cache, lease provider
 * and demo-key provider, together with real files in a directory unique to each test instance. The
 * stubs chain content item "c" to lease "l" in subscription "s", whose software key id is "k", and
 * to a demo bundle whose local path "b" maps to a folder holding a.txt. The tests cover opening a
 * cached demo bundle, opening a zip bundle, binding without a license, and deleting a bundle.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Client.BundleServices.Android.Classes;
using Client.BundleServices.Portable.Classes;
using Client.BundleServices.Portable.Helpers;
using Client.BundleServices.Portable.Interfaces;
using Client.Core.Portable.Enums;
using Client.Core.Portable.Exceptions;
using Client.Core.Portable.Interfaces;
using Client.Core.Portable.Interfaces.Cache;
using Client.Core.Portable.Interfaces.Cache.Entities;
using Client.Core.Portable.Models;
using Client.DataProviders.Portable.Interfaces;
using Client.Security.Portable.Exceptions;
using Client.Security.Portable.Interfaces;
using NSubstitute;
using Xunit;

namespace Tests
{
    public class StandaloneBundleManagerTests
    {
        private readonly ICacheContext _cache = Substitute.For<ICacheContext>();
        private readonly ILeaseProvider _leaseProvider = Substitute.For<ILeaseProvider>();
        private readonly IDemoMasterKeyProvider _demoKeys = Substitute.For<IDemoMasterKeyProvider>();
        /// <summary>
        /// The cache hands back this same instance, so a test can change DeviceSn after opening and
        /// the next lookup sees the change; "DEMO" is what sends opening down the demo-key path.
        /// </summary>
        private readonly CachedBundle _cachedBundle = new CachedBundle { LocalPath = "b", DeviceSn = "DEMO", Signature = new byte[] { 1 } };
        /// <summary>
        /// A fresh Guid for each test instance keeps each test's files apart; the path is relative
        /// to the working directory.
        /// </summary>
        private readonly string _dir = "bundles/" + Guid.NewGuid();
        private readonly StandaloneBundleManager _manager;

        public StandaloneBundleManagerTests()
        {
            var cacheFactory = Substitute.For<ICacheContextFactory>();
            var appEnvironment = Substitute.For<IAppEnvironment>();
            cacheFactory.Create().Returns(_cache);
            // Only "b", the cached bundle's local path, is mapped; no other input is stubbed.
            appEnvironment.MapPath("b").Returns(_dir + "/b");
            _manager = new StandaloneBundleManager(null, new StandaloneBundleSourceFactory(), new KeyProviderFactory(), null, null,
                cacheFactory, null, appEnvironment, _leaseProvider, _demoKeys);
            _cache.GetContentItem("c").Returns(new CachedContentItem { Id = "c" });
            _cache.GetActualLeaseForContentItem("c").Returns(new CachedLease { Id = "l", SubscriptionId = "s" });
            _cache.GetSubscription("s").Returns(new CachedSubscription { SoftwareKeyId = "k" });
            _cache.GetBundle("s", "l", "c").Returns(_cachedBundle);
            Directory.CreateDirectory(_dir + "/b");
            File.WriteAllText(_dir + "/b/a.txt", "hello");
        }

        /// <summary>
        /// Opens content item "c" under its default bundle URI unless another base URI is given; no
        /// path or source type is set, and the files come from the cached bundle's mapped local
        /// path, as the read of a.txt shows.
        /// </summary>
        private Task<IBundle> OpenCached(string baseUri = null) =>
            _manager.Open(new BundleRequest { BaseUri = baseUri ?? BundleUriHelper.BundleUriForService("c"), ContentItemId = "c" });

        /// <summary>
        /// Reads a.txt from the bundle's source as text.
        /// </summary>
        private static string Read(IBundle bundle) => new StreamReader(bundle.Source.OpenRead("a.txt")).ReadToEnd();

        [Fact]
        public async Task OpensCachedDemoBundleWithDemoKey()
        {
            var key = new byte[] { 9 };
            _demoKeys.GetDemoKey(_cachedBundle.Signature).Returns(key);
            var bundle = await OpenCached();
            Assert.Same(key, ((IMasterKeyContainer)bundle.KeyProvider).MasterKey);
            Assert.Equal("hello", Read(bundle));
            // Reopening under the same URI returns the same instance instead of building a new
            // one.
            Assert.Same(bundle, await OpenCached());

            _cachedBundle.DeviceSn = "SN";
            // With a non-demo serial number and a subscription stub that has no software key data,
            // opening must fail; a new URI is needed because the first one would return the
            // already-open bundle.
            await Assert.ThrowsAsync<NoSoftwareKeyAttachedException>(() => OpenCached("other"));
        }

        [Fact]
        public async Task OpensZipBundle()
        {
            var zip = _dir + "/b.zip";
            ZipFile.CreateFromDirectory(_dir + "/b", zip);
            var bundle = await _manager.Open(new BundleRequest { BaseUri = zip, Path = zip, SourceType = BundleSourceType.Zip });
            Assert.Equal("hello", Read(bundle));
            // Casting 2 gives a value outside both defined members, which the factory rejects.
            Assert.Throws<InvalidBundleSourceTypeException>(() => new StandaloneBundleSourceFactory().Create(new BundleRequest { SourceType = (BundleSourceType)2 }));
        }

        [Fact]
        public async Task BindWithoutLicenseAttachesNothing()
        {
            // GetLicense is left unstubbed, so no license comes back and Bind throws, but only
            // after calling the lease provider with the subscription's key id "k".
            await Assert.ThrowsAsync<NoLicenseException>(() => _manager.Bind(_cache, "s", "l", "c"));
            await _leaseProvider.Received().Bind("s", "l", "k");
            _cache.DidNotReceiveWithAnyArgs().AttachLicense(default, default, default);
        }

        [Fact]
        public async Task DeleteUnbindsClosesAndDeletesBundle()
        {
            var bundle = await OpenCached();
            await _manager.Delete(_cache, "s", "l", "c");
            await _leaseProvider.Received().Unbind("s", "l");
            _cache.Received().DetachLicense("s", "l");
            _cache.Received().DeleteBundle(_cachedBundle);
            // Getting a new instance after Delete shows that the open bundle was also dropped from
            // the manager.
            Assert.NotSame(bundle, await OpenCached());
        }
    }
}
