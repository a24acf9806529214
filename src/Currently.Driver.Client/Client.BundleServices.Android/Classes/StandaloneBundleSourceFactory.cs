/*
 * Turns a bundle request into a bundle source over request.Path: a directory source for sandbox
 * directories and a zip source for zips, with any other type rejected.
 */
using Client.BundleServices.Classes;
using Client.BundleServices.Portable.Interfaces;
using Client.Core.Portable.Enums;
using Client.Core.Portable.Exceptions;
using Client.Core.Portable.Models;

namespace Client.BundleServices.Android.Classes
{
    public class StandaloneBundleSourceFactory : IBundleSourceFactory
    {
        public IBundleSource Create(BundleRequest request)
        {
            switch (request.SourceType)
            {
                // StandaloneBundleManager.Open sets this type after mapping a cached bundle's
                // path.
                case BundleSourceType.SandboxDirectory:
                    return new DirectoryBundleSource(request.Path);
                case BundleSourceType.Zip:
                    return new ZipBundleSource(request.Path);
                default:
                    throw new InvalidBundleSourceTypeException();
            }
        }
    }
}
