/*
 * Adds an account name for one product. Save rejects a blank name with an alert, writes a
 * ProductAccount to the Realm, and goes back to the previous page.
 */
using System;
using System.Windows.Input;
using pritevel.Models;
using Realms;
using Xamarin.Forms;

namespace pritevel.ViewModels
{
    public class NativeAddAccountViewModel : BaseViewModel
    {
        readonly ProductResult product;

        public NativeAddAccountViewModel(ProductResult product)
        {
            this.product = product;
        }

        public string Username { get; set; }

        /// <summary>
        /// Keeps the account in Realm under the product and goes back to the accounts.
        /// </summary>
        public ICommand Save => new Command(async () =>
        {
            if (string.IsNullOrWhiteSpace(Username))
            {
                await DisplayAlertAsync("Fast Boost", "Please enter a username.", "OK");
                return;
            }
            // Disposed when the command body ends, after both the write and the navigation.
            using var realm = Realm.GetInstance(new RealmConfiguration(null, true));
            // ProductGroup stores the product's id, which ties the account to the product it was
            // added for.
            realm.Write(() => realm.Add(new ProductAccount { Username = Username, ProductGroup = product.ProductId, AddedOn = DateTimeOffset.Now }));
            await Navigation.PopAsync();
        });
    }
}
