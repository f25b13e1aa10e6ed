/*
 * Lists the stored accounts for one product, newest first, and moves on to that account's product
 * page when the user picks one. Each time the page appears, accounts are read from Realm, filtered
 * by the product's id and sorted by AddedOn, and NoAccounts is set when none match. Picking an
 * account goes through the SelectedAccount setter, which runs LoadNextPage to push the product
 * page with that account and the product. AddAccount pushes the add-account page for the same
 * product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Realms;
using Xamarin.Forms;
using pritevel.Models;
using pritevel.Pages;

namespace pritevel.ViewModels
{
    public class NativeSelectUsernameViewModel : BaseViewModel
    {
        private ProductResult selectedProduct;
        private IEnumerable<ProductAccount> accounts;
        private bool noAccounts;

        public NativeSelectUsernameViewModel(ProductResult product)
        {
            SelectedProduct = product;
        }

        public ProductResult SelectedProduct
        {
            get { return selectedProduct; }
            private set
            {
                if (Equals(selectedProduct, value)) return;

                selectedProduct = value;
                OnPropertyChanged(nameof(SelectedProduct));
            }
        }

        public IEnumerable<ProductAccount> Accounts
        {
            get { return accounts; }
            set
            {
                if (Equals(accounts, value)) return;

                accounts = value;

                OnPropertyChanged(nameof(Accounts));
            }
        }

        public ProductAccount SelectedAccount
        {
            // The getter always returns null, so no item stays selected and the same account can
            // be picked again.
            get { return null; }
            set
            {
                // Since the getter is null, only a null assignment returns here; any real account
                // goes on to navigation.
                if (Equals(SelectedAccount, value)) return;

                LoadNextPage.Execute(value);

                OnPropertyChanged(nameof(SelectedAccount));
            }
        }

        public bool NoAccounts
        {
            get { return noAccounts; }
            set
            {
                if (noAccounts == value) return;

                noAccounts = value;

                OnPropertyChanged(nameof(NoAccounts));
            }
        }

        public ICommand AddAccount
        {
            get
            {
                // The add-account page gets the same product, so a new account can belong to that
                // product's group.
                return new Command(async () =>
                {
                    await Navigation.PushAsync(new NativeAddAccountPage(){ BindingContext = new NativeAddAccountViewModel(SelectedProduct)});
                });
            }
        }

        public ICommand LoadNextPage
        {
            get
            {
                return new Command<ProductAccount>(async (account) =>
                {
                    if (account != null)
                    {
                        await Navigation.PushAsync(new NativeProductPage(){BindingContext = new NativeProductViewModel(account, SelectedProduct)});

                    }


                });
            }
        }

        public override async void OnAppearing()
        {

            base.OnAppearing();

            // Loading on every appearance refreshes the list, for example after returning from the
            // add-account page.
            await LoadAccounts();

        }

        private async Task LoadAccounts()
        {
            // IsLoading is cleared after the try/catch, so it also returns to false when loading
            // fails and the alert has been shown.
            IsLoading = true;
            try
            {
                // A null SelectedProduct throws here and is reported through the alert below
                // instead of crashing.
                var productGroup = SelectedProduct.ProductId;
                // Accounts with a ProductGroup equal to the product's id are listed, the most
                // recently added first.
                this.Accounts = Realm.GetInstance(new RealmConfiguration(null, true)).All<ProductAccount>()
                    .Where(x => x.ProductGroup == productGroup).OrderByDescending(x => x.AddedOn);
                // NoAccounts becomes true only when the filtered query yields no account.
                this.NoAccounts = !Accounts.Any();
            }
            catch (Exception)
            {
                await DisplayAlertAsync("Fast Boost", "An error occured during Accounts loading.", "OK");
            }
            IsLoading = false;
        }
    }

}
