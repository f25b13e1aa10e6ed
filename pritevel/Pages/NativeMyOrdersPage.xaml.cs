/*
 * Code-behind for the orders screen; it only loads the XAML layout.
 */
using Xamarin.Forms;

namespace pritevel.Pages
{
    public partial class NativeMyOrdersPage : ContentPage
    {
        public NativeMyOrdersPage()
        {
            InitializeComponent();
        }
    }
}
