/*
 * Intercepts link navigation in a NativeWebView. Links whose host matches
 * NativeWebView.MainHostName are routed: purchase links and store links go to the App's handlers,
 * and any other same-host link opens as a new MainWebPage pushed on the navigation stack. Links to
 * other hosts are left for the WebView to load as usual.
 */
using System;

using Android.Webkit;

using Xamarin.Forms;

namespace pritevel.Droid
{
    internal class CustomWebClient : WebViewClient
    {
        public CustomWebClient()
        {
        }

        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
        {
            var nativeView = view as NativeWebView;

            var app = Application.Current as App;

            // Returning true stops the WebView from loading the url itself. Every same-host url is
            // handled here, whichever branch it takes.
            if (nativeView != null && url != null && NativeWebView.MainHostName == new Uri(url).Host)
            {
                if (IsPurchaseUrl(url))
                {
                    app.PurchaseFromUrl(url);

                    nativeView.StopLoading();
                }
                else if (IsStoreUrl(url))
                {
                    app.OpenStoreFromUrl(url);

                    nativeView.StopLoading();
                }
                else
                {
                    NavigateToNewPage(url);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Both substrings must be present, compared case-sensitively. For example,
        /// ".../Purchase/?ProdId=5" matches, but ".../Purchase/" alone does not.
        /// </summary>
        bool IsPurchaseUrl(string url)
        {
            return (url != null && url.Contains("/Purchase/") && url.Contains("?ProdId="));
        }

        bool IsStoreUrl(string url)
        {
            return (url != null && url.Contains("/OpenStore/") && url.Contains("?packageName="));
        }

        /// <summary>
        /// This is async void, so ShouldOverrideUrlLoading returns before the push completes.
        /// </summary>
        async void NavigateToNewPage(string url)
        {
            var app = Application.Current as App;

            var newPage = new MainWebPage
            {
                IsLoading = true,
                CurrentWebSource = url
            };

            await app.Navigation.PushAsync(newPage);
        }

    }
}
