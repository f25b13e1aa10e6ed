using System.Linq;
using pritevel.Models;
using pritevel.Pages;
using pritevel.ViewModels;
using Realms;
using Xamarin.Forms;
using Xunit;

namespace pritevel.Droid
{
    public class NativeTests : AppTest
    {
        static T Shown<T>() where T : BaseViewModel
        {
            // Matches only once the current page's model is of type T and not loading, so no test
            // reads a model that is still fetching.
            WaitFor(() => Screen.BindingContext is T model && !model.IsLoading);
            return (T)Screen.BindingContext;
        }

        [Fact]
        public void BoostListsTheProductsAndChoosingOneAsksForTheAccount()
        {
            Tap("Boost");
            Assert.Equal("TikTok", Shown<MainNativeViewModel>().Products[1].Name);
            // Raises the tap on row 1 as a user would, so the list's own tap handling chooses the
            // product.
            Screen.Descendants().OfType<ListView>().Single().NotifyRowTapped(1);
            Assert.Equal("2", Shown<NativeSelectUsernameViewModel>().SelectedProduct.ProductId);
        }

        [Fact]
        public void ProductsOfAnAccountGoTheirWayOrAlert()
        {
            var account = new ProductAccount { Username = "alice" };
            Navigation.PushAsync(new NativeProductPage { BindingContext = new NativeProductViewModel(account, new ProductResult { ProductId = "1" }) });
            var products = Shown<NativeProductViewModel>();
            // The third product only alerts; the Assert.Same below shows the screen kept the same
            // model, so no page was pushed.
            products.ProductSelected.Execute(products.Products[2]);
            Assert.Contains("Fast Boost: 100 Views boosters will soon be available!", Output);
            Assert.Same(products, Screen.BindingContext);
            products.ProductSelected.Execute(products.Products[0]);
            Assert.IsType<NativeSelectInAppPurchasePage>(Screen);
            // The second product leads to a media choice, and picking media opens the purchase
            // page for that media.
            products.ProductSelected.Execute(products.Products[1]);
            var media = Shown<NativeSelectMediaViewModel>();
            media.SelectedMedia = media.Media[1];
            Assert.Equal("alice-2", ((NativeSelectInAppPurchaseViewModel)Screen.BindingContext).Media.MediaId);

            // For an unknown id the server answers NotFound, so this checks the model's failure
            // path: Products stay null and an alert is printed.
            Navigation.PushAsync(new NativeProductPage { BindingContext = new NativeProductViewModel(account, new ProductResult { ProductId = "none" }) });
            Assert.Null(Shown<NativeProductViewModel>().Products);
            Assert.Contains("Fast Boost: An error occured during Products loading.", Output);
        }

        [Fact]
        public void AccountsOfTheProductNewestFirstAndEmptyUsernameRefused()
        {
            // An account of another group is written straight into the same Realm file; NoAccounts
            // being true then shows the page filters by the product.
            var realm = Realm.GetInstance(new RealmConfiguration(null, true));
            realm.Write(() => realm.Add(new ProductAccount { Username = "other", ProductGroup = "8" }));
            Navigation.PushAsync(new NativeSelectUsernamePage { BindingContext = new NativeSelectUsernameViewModel(new ProductResult { ProductId = "7" }) });
            var accounts = Shown<NativeSelectUsernameViewModel>();
            Assert.True(accounts.NoAccounts);

            Tap("Add");
            var add = Shown<NativeAddAccountViewModel>();
            // Saving with an empty username must only alert.
            add.Save.Execute(null);
            Assert.Contains("Fast Boost: Please enter a username.", Output);
            add.Username = "bob";
            add.Save.Execute(null);
            Tap("Add");
            add = Shown<NativeAddAccountViewModel>();
            add.Username = "carol";
            add.Save.Execute(null);
            WaitFor(() => !accounts.NoAccounts && accounts.Accounts.Count() == 2);
            // Newest first: carol, added last, comes before bob.
            Assert.Equal(new[] { "carol", "bob" }, accounts.Accounts.Select(account => account.Username));

            accounts.SelectedAccount = accounts.Accounts.Last();
            Assert.Equal("bob", Shown<NativeProductViewModel>().SelectedAccount.Username);
        }

        [Fact]
        public void PurchaseUnpaidAlertsAndPaidPostsTheOrderToMyOrders()
        {
            var product = new ProductResult { ProductId = "101", Name = "100 Followers" };
            Navigation.PushAsync(new NativeSelectInAppPurchasePage { BindingContext = new NativeSelectInAppPurchaseViewModel(new ProductAccount { Username = "dave" }, product, null) });
            var purchase = Shown<NativeSelectInAppPurchaseViewModel>();
            purchase.Buy.Execute(null);
            Assert.Contains("Fast Boost: The purchase was not completed.", Output);

            // With Pays set, the test activity answers Ok, and the order must appear on My Orders
            // with its username and product name.
            TestActivity.Pays = true;
            purchase.Buy.Execute(null);
            Assert.Contains(Shown<NativeMyOrdersViewModel>().Orders, order => order.Username == "dave" && order.ProductName == "100 Followers");
        }
    }
}
