/*
 * Code-behind for the purchase screen; it only loads the XAML layout.
 */
using Xamarin.Forms;

namespace pritevel.Pages
{
    public partial class NativeSelectInAppPurchasePage : ContentPage
    {
        public NativeSelectInAppPurchasePage()
        {
            InitializeComponent();
        }
    }
}
