/*
 * Key provider whose only state is a settable master key, plus a factory that returns a fresh,
 * empty provider on each call.
 */
using Client.BundleServices.Portable.Interfaces;

namespace Client.BundleServices.Portable.Classes
{
    public class KeyProvider : IKeyProvider, IMasterKeyContainer
    {
        public byte[] MasterKey { get; set; }
    }

    public class KeyProviderFactory : IKeyProviderFactory
    {
        public IKeyProvider Create() => new KeyProvider();
    }
}
