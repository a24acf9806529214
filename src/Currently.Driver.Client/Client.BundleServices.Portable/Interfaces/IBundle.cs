/*
 * Contracts for an opened bundle, for the source that opens its files as read streams by relative
 * path, and for the factory that builds a source from a request.
 */
using System.IO;
using Client.Core.Portable.Models;

namespace Client.BundleServices.Portable.Interfaces
{
    public interface IBundle
    {
        string BaseUri { get; }
        IBundleSource Source { get; }
        IKeyProvider KeyProvider { get; }
    }

    public interface IBundleSource
    {
        Stream OpenRead(string path);
    }

    public interface IBundleSourceFactory
    {
        IBundleSource Create(BundleRequest request);
    }
}
