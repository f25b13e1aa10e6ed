/*
 * Final purchase step for the chosen account, product and optional media. Buy awaits the platform
 * purchase; if it fails, an alert is shown and nothing else happens. On success, an OrderResult is
 * posted to api/orders and then MyOrders runs.
 */
using System.Windows.Input;
using pritevel.Models;
using pritevel.Services;
using Xamarin.Forms;

namespace pritevel.ViewModels
{
    public class NativeSelectInAppPurchaseViewModel : BaseViewModel
    {
        public NativeSelectInAppPurchaseViewModel(ProductAccount account, ProductResult product, MediaResult media)
        {
            Account = account;
            Product = product;
            Media = media;
        }

        public ProductAccount Account { get; }
        public ProductResult Product { get; }
        public MediaResult Media { get; }

        /// <summary>
        /// Buys the product; once paid, the order goes to the backend and My Orders opens.
        /// </summary>
        public ICommand Buy => new Command(async () =>
        {
            // PurchaseAsync gives false both on cancel and on error, so both cases end here.
            if (!await DependencyService.Get<IpritevelService>().PurchaseAsync(Product.ProductId))
            {
                await DisplayAlertAsync("Fast Boost", "The purchase was not completed.", "OK");
                return;
            }
            // When no media was chosen, Media is null and MediaId is sent as null.
            await ClientPostAsync<OrderResult, OrderResult>("api/orders", new OrderResult { ProductId = Product.ProductId, ProductName = Product.Name, Username = Account.Username, MediaId = Media?.MediaId });
            MyOrders.Execute(null);
        });
    }
}
