using Xamarin.Forms.Pages;
using pritevel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using pritevel.Models;
using System;
using System.Net.Http;
using pritevel.Services;

namespace pritevel
{
	public partial class TopicsDataPage : ListDataPage
	{
		public TopicsDataPage()
		{
			InitializeComponent();

            Title = "Fast Boost";

            ToolbarItems.Add(new ToolbarItem
            {
                Text = "More...",
                Command = new Command(async () => await App.Instance.MainPage.Navigation?.PushAsync(new PurchaseTipsPage() { BindingContext = new PurchaseTipsViewModel() }))
            });

            // Must run after InitializeComponent, which assigns the EncryptedJsonSource field. If
            // no IpritevelService is registered, the package segment of the URI is left blank.
            EncryptedJsonSource.Uri = new Uri(App.MainUrl + "/api/" + DependencyService.Get<IpritevelService>()?.PackageName + "/topics", UriKind.Absolute);
        }

    }
}
