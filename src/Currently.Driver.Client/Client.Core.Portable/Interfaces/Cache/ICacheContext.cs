/*
 * Contracts for a disposable cache session and the factory that opens one. A lease is addressed by
 * subscription and lease ids, and a bundle by those plus a content item id; besides lookups, the
 * session saves leases, attaches or detaches license bytes, records a bundle's device serial
 * number and deletes bundles.
 */
using System;
using Client.Core.Portable.Interfaces.Cache.Entities;

namespace Client.Core.Portable.Interfaces.Cache
{
    public interface ICacheContextFactory
    {
        ICacheContext Create();
    }

    public interface ICacheContext : IDisposable
    {
        CachedContentItem GetContentItem(string contentItemId);
        CachedLease GetActualLeaseForContentItem(string contentItemId);
        CachedSubscription GetSubscription(string subscriptionId);
        CachedLease GetLease(string subscriptionId, string leaseId);
        CachedBundle GetBundle(string subscriptionId, string leaseId, string contentItemId);
        void SaveLease(CachedLease lease, string subscriptionId);
        void AttachLicense(string subscriptionId, string leaseId, byte[] license);
        void DetachLicense(string subscriptionId, string leaseId);
        void SetBundleDeviceSN(string subscriptionId, string leaseId, string contentItemId, string deviceSn);
        void DeleteBundle(CachedBundle bundle);
    }
}
