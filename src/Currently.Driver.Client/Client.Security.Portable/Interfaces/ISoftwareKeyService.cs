/*
 * Master-key sources: a software-key service built from key data reads the master key from license
 * and signature bytes, while demo keys are looked up by signature alone.
 */
using System.Threading.Tasks;

namespace Client.Security.Portable.Interfaces
{
    public interface ISoftwareKeyServiceFactory
    {
        ISoftwareKeyService Create(byte[] softwareKeyData);
    }

    public interface ISoftwareKeyService
    {
        Task<byte[]> ReadMasterKey(byte[] license, byte[] signature);
    }

    public interface IDemoMasterKeyProvider
    {
        byte[] GetDemoKey(byte[] signature);
    }
}
