/*
 * Code-behind for the add-account screen; it only loads the XAML layout.
 */
using Xamarin.Forms;

namespace pritevel.Pages
{
    public partial class NativeAddAccountPage : ContentPage
    {
        public NativeAddAccountPage()
        {
            InitializeComponent();
        }
    }
}
