/*
 * Loads the chosen account's media from api/media/ plus the username when the page starts. Picking
 * an item opens the purchase page with that media, the account and the product.
 */
using System.Collections.Generic;
using pritevel.Models;
using pritevel.Pages;

namespace pritevel.ViewModels
{
    public class NativeSelectMediaViewModel : BaseViewModel
    {
        readonly ProductAccount account;
        readonly ProductResult product;
        List<MediaResult> media;

        public NativeSelectMediaViewModel(ProductAccount account, ProductResult product)
        {
            this.account = account;
            this.product = product;
        }

        public List<MediaResult> Media
        {
            get => media;
            set => ChangeAndNotify(ref media, value);
        }

        // Always null, as SelectedAccount is: each chosen media opens the purchase.
        public MediaResult SelectedMedia
        {
            get => null;
            set
            {
                if (value != null)
                    Navigation.PushAsync(new NativeSelectInAppPurchasePage { BindingContext = new NativeSelectInAppPurchaseViewModel(account, product, value) });
            }
        }

        /// <summary>
        /// For a username "ann", the media are loaded from api/media/ann.
        /// </summary>
        public override async void OnStart() => Media = await LoadAsync<List<MediaResult>>("api/media/" + account.Username, "Media");
    }
}
