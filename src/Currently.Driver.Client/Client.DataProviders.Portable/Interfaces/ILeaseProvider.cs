/*
 * Async operations on a subscription's lease: binding it with a software key id, which yields a
 * device serial number, unbinding it, and fetching its license.
 */
using System.Threading.Tasks;
using Portable.Core.Models;

namespace Client.DataProviders.Portable.Interfaces
{
    public interface ILeaseProvider
    {
        Task<LeaseBindInfo> Bind(string subscriptionId, string leaseId, string softwareKeyId);
        Task Unbind(string subscriptionId, string leaseId);
        Task<License> GetLicense(string subscriptionId, string leaseId);
    }
}
