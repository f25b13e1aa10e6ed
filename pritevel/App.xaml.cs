/*
 * Starts the shared app. It stores itself in Instance and opens the backend page at MainUrl inside
 * a navigation stack, with toolbar buttons that push the topics page and the native product page.
 * Whenever a page appears whose BindingContext is a BaseViewModel, that model's OnAppearing runs.
 * Purchase and store links have their value read out of the URL and are passed to the platform
 * service or the device's store.
 */
using System;
using System.Text;
using pritevel.Pages;
using pritevel.Services;
using pritevel.ViewModels;
using Xamarin.Forms;

namespace pritevel
{
    public partial class App : Application
    {
        public static App Instance { get; private set; }
        /// <summary>
        /// Taken from the PRITEVEL_MAIN_URL environment variable; the local address is used only
        /// when that variable is unset.
        /// </summary>
        public static readonly string MainUrl = Environment.GetEnvironmentVariable("PRITEVEL_MAIN_URL") ?? "http://localhost:5080";
        public static readonly byte[] MasterKey = Encoding.UTF8.GetBytes("pritevel.MasterKey.0123456789abc");
        /// <summary>
        /// Reports iOS and Android as they are and every other platform as Windows10.
        /// </summary>
        public static string OS => Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android ? Device.RuntimePlatform : "Windows10";

        public NavigationPage Navigation { get; }

        public App()
        {
            InitializeComponent();
            Instance = this;

            var home = new MainWebPage { IsLoading = true, CurrentWebSource = MainUrl };
            home.ToolbarItems.Add(new ToolbarItem { Text = "Topics", Command = new Command(async () => await Navigation.PushAsync(new TopicsDataPage())) });
            home.ToolbarItems.Add(new ToolbarItem { Text = "Boost", Command = new Command(async () => await Navigation.PushAsync(new NativeProductPage { BindingContext = new MainNativeViewModel() })) });
            MainPage = Navigation = new NavigationPage(home);

            PageAppearing += (sender, page) => (page.BindingContext as BaseViewModel)?.OnAppearing();
        }

        /// <summary>
        /// Buys the ProdId of a purchase link and tells the user whether it went through.
        /// </summary>
        public async void PurchaseFromUrl(string url)
        {
            // Everything after the first "?ProdId=" becomes the product id.
            var productId = url.Substring(url.IndexOf("?ProdId=") + "?ProdId=".Length);
            var paid = await DependencyService.Get<IpritevelService>().PurchaseAsync(productId);
            await MainPage.DisplayAlert("Fast Boost", paid ? "Thank you, your purchase is complete." : "The purchase was not completed.", "OK");
        }

        public void OpenStoreFromUrl(string url)
        {
            // Everything after "?packageName=" is appended to a market details URI.
            Device.OpenUri(new Uri("market://details?id=" + url.Substring(url.IndexOf("?packageName=") + "?packageName=".Length)));
        }
    }
}
