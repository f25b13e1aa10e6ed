/*
 * Code-behind for the tips screen; it only loads the XAML layout.
 */
using Xamarin.Forms;

namespace pritevel
{
    public partial class PurchaseTipsPage : ContentPage
    {
        public PurchaseTipsPage()
        {
            InitializeComponent();
        }
    }
}
