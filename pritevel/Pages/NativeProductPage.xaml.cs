/*
 * Loads the product list layout and forwards each tapped item to the view model.
 */
using Xamarin.Forms;
using pritevel.ViewModels;

namespace pritevel.Pages
{
    public partial class NativeProductPage : ContentPage
    {
        public NativeProductPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws InvalidCastException when BindingContext is not a MainNativeViewModel.
        /// </summary>
        void OnProductTapped(object sender, ItemTappedEventArgs e) => ((MainNativeViewModel)BindingContext).ProductSelected.Execute(e.Item);
    }
}
