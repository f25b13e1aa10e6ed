/*
 * Code-behind for the media picker; it only loads the XAML layout.
 */
using Xamarin.Forms;

namespace pritevel.Pages
{
    public partial class NativeSelectMediaPage : ContentPage
    {
        public NativeSelectMediaPage()
        {
            InitializeComponent();
        }
    }
}
