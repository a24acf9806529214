/*
 * Contracts for key providers and their factory, a settable master-key container, and two
 * member-less factory interfaces that BundleManager takes as constructor arguments.
 */
namespace Client.BundleServices.Portable.Interfaces
{
    public interface IKeyProvider
    {
    }

    public interface IKeyProviderFactory
    {
        IKeyProvider Create();
    }

    public interface IMasterKeyContainer
    {
        byte[] MasterKey { get; set; }
    }

    public interface ICryptorFactory
    {
    }

    public interface IAttributeSerializerFactory
    {
    }
}
