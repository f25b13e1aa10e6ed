/*
 * Loads the product list from Url through LoadAsync when the view model starts and stores it in
 * Products, whose setter notifies bindings; ProductSelected pushes a username page bound to a view
 * model built from the chosen product.
 */
using System.Collections.Generic;
using System.Windows.Input;
using pritevel.Models;
using pritevel.Pages;
using Xamarin.Forms;

namespace pritevel.ViewModels
{
    /// <summary>
    /// The products of Url, loaded on the first appearance; choosing one asks for the account.
    /// </summary>
    public class MainNativeViewModel : BaseViewModel
    {
        List<ProductResult> products;

        public List<ProductResult> Products
        {
            get => products;
            set => ChangeAndNotify(ref products, value);
        }

        public virtual string Url => "api/products";

        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public virtual ICommand ProductSelected => new Command<ProductResult>(async product =>
            await Navigation.PushAsync(new NativeSelectUsernamePage { BindingContext = new NativeSelectUsernameViewModel(product) }));

        /// <summary>
        /// Products stays null until the load completes.
        /// </summary>
        public override async void OnStart() => Products = await LoadAsync<List<ProductResult>>(Url, "Products");
    }
}
