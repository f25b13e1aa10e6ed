/*
 * Android side of IpritevelService, registered with Xamarin.Forms' DependencyService by the
 * assembly attribute so shared code can resolve it. It reads the package name and Android ID from
 * the current Forms context. PurchaseAsync turns the billing handler's callback events into one
 * awaitable result for each purchase.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Provider;
using pritevel.Services;
using Xamarin.Forms;
using Xamarin.InAppBilling;

[assembly: Dependency(typeof(pritevel.Droid.Services.Service))]

namespace pritevel.Droid.Services
{
    public class Service : IpritevelService
    {
        public static InAppBillingServiceConnection BillingService;

        public string PackageName => Forms.Context.PackageName;

        public string DeviceIdentifier => Settings.Secure.GetString(Forms.Context.ContentResolver, Settings.Secure.AndroidId);

        /// <summary>
        /// True once the store reports the product purchased; false when cancelled or failed.
        /// </summary>
        public Task<bool> PurchaseAsync(string productId)
        {
            // Created on the first purchase from the current Forms context, which must be an
            // Activity, and then kept in the static field for later calls.
            if (BillingService == null)
                BillingService = new InAppBillingServiceConnection((Activity)Forms.Context);

            var purchase = new TaskCompletionSource<bool>();
            var handler = BillingService.BillingHandler;
            // TrySetResult keeps the first outcome, so a later callback on the same task cannot
            // throw.
            handler.OnProductPurchased += sku => purchase.TrySetResult(true);
            handler.OnUserCanceled += () => purchase.TrySetResult(false);
            handler.OnProductPurchasedError += (code, sku) => purchase.TrySetResult(false);
            handler.BuyProduct(productId, ItemType.Product, DeviceIdentifier);
            return purchase.Task;
        }
    }
}
