/*
 * Code-behind for the username picker; it only loads the XAML layout.
 */
using Xamarin.Forms;

namespace pritevel.Pages
{
    public partial class NativeSelectUsernamePage : ContentPage
    {
        public NativeSelectUsernamePage()
        {
            InitializeComponent();
        }
    }
}
