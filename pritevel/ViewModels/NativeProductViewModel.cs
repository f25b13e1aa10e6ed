/*
 * Holds the account and product picked on earlier screens and exposes the products endpoint
 * address built from that product's id. When a product is tapped it either shows an alert for a
 * disabled product or pushes the next page. That page is the media-selection page when the product
 * asks for media selection, otherwise the in-app-purchase page, each bound to a new view model
 * carrying the same account and the tapped product.
 */
using System;
using System.Windows.Input;
using pritevel.Models;
using pritevel.Pages;
using Realms;
using Xamarin.Forms;

namespace pritevel.ViewModels
{
    public class NativeProductViewModel : MainNativeViewModel
    {
        public NativeProductViewModel(ProductAccount selectedAccount, ProductResult selectedProduct)
        {
            SelectedProduct = selectedProduct;
            SelectedAccount = selectedAccount;
        }

        private ProductResult selectedProduct;
        public ProductResult SelectedProduct
        {
            get { return selectedProduct; }
            private set
            {
                if (Equals(selectedProduct, value)) return;

                selectedProduct = value;

                // Url is derived from SelectedProduct, so a new product also raises a change for
                // Url and bindings re-read the address.
                OnPropertyChanged(nameof(Url));
                OnPropertyChanged(nameof(SelectedProduct));
            }
        }

        private ProductAccount selectedAccount;
        public ProductAccount SelectedAccount
        {
            get { return selectedAccount; }
            private set
            {
                if (Equals(selectedAccount, value)) return;

                selectedAccount = value;

                OnPropertyChanged(nameof(SelectedAccount));
            }
        }
        /// <summary>
        /// For a ProductId of 7 this gives "api/products/7"; with no product the null-conditional
        /// yields null and the result is just "api/products/".
        /// </summary>
        public override string Url => "api/products/" + SelectedProduct?.ProductId;
        public override ICommand ProductSelected
        {
            get
            {
                // Each read of the property builds a new command; a null parameter does nothing.
                return new Command<ProductResult>(async (product) =>
                {
                    if (product != null)
                    {
                        if (product.Disabled)
                        {
                            // A disabled product stops here with an alert and no page is pushed.
                            await DisplayAlertAsync("Fast Boost", product.Name + " boosters will soon be available!", "OK");
                            return;
                        }
                        Page content;

                        if (product.MediaSelection)
                        {
                            content = new NativeSelectMediaPage()
                            {
                                BindingContext = new NativeSelectMediaViewModel(SelectedAccount, product)
                            };
                        }
                        else
                        {
                            content = new NativeSelectInAppPurchasePage()
                            {
                                BindingContext = new NativeSelectInAppPurchaseViewModel(SelectedAccount, product, null)
                            };
                        }

                        // The new page goes onto the navigation stack, so going back returns to
                        // this product list with the same account.
                        await Navigation.PushAsync(content);
                    }


                });
            }
        }
    }
}
