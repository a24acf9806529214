/*
 * Plain data records the cache returns: content items with a demo flag, subscriptions with
 * software-key data, leases with their subscription and license bytes, and bundles with a local
 * path, device serial number and signature.
 */
namespace Client.Core.Portable.Interfaces.Cache.Entities
{
    public class CachedContentItem
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public bool IsDemo { get; set; }
    }

    public class CachedSubscription
    {
        public string SoftwareKeyId { get; set; }
        public byte[] SoftwareKeyData { get; set; }
    }

    public class CachedLease
    {
        public string Id { get; set; }
        public string SubscriptionId { get; set; }
        public string KeySN { get; set; }
        public byte[] License { get; set; }
    }

    public class CachedBundle
    {
        public string LocalPath { get; set; }
        public string DeviceSn { get; set; }
        public byte[] Signature { get; set; }
    }
}
