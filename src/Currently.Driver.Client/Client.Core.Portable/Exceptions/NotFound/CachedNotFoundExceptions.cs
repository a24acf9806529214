/*
 * Member-less exception types, one for each cached entity kind: a content item, lease,
 * subscription or bundle missing from the cache.
 */
using System;

namespace Client.Core.Portable.Exceptions.NotFound
{
    public class CachedContentItemNotFoundException : Exception
    {
    }

    public class CachedLeaseNotFoundException : Exception
    {
    }

    public class CachedSubscriptionNotFoundException : Exception
    {
    }

    public class CachedBundleNotFoundException : Exception
    {
    }
}
