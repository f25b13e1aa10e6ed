using System.Threading.Tasks;

namespace pritevel.Services
{
    /// <summary>
    /// What the platform project gives the shared code: its identity and in-app billing.
    /// </summary>
    public interface IpritevelService
    {
        string PackageName { get; }
        string DeviceIdentifier { get; }
        Task<bool> PurchaseAsync(string productId);
    }
}
