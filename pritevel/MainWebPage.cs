/*
 * Web host page whose two bindable properties drive a web view and a spinner through bindings the
 * page makes to itself.
 */
using Xamarin.Forms;

namespace pritevel
{
    /// <summary>
    /// A screen of the backend's web pages: a pritevelWebView showing CurrentWebSource, with a busy
    /// indicator while IsLoading.
    /// </summary>
    public class MainWebPage : ContentPage
    {
        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(MainWebPage));
        /// <summary>
        /// Typed as WebViewSource, so a plain string such as App's MainUrl converts to a URL source
        /// when assigned.
        /// </summary>
        public static readonly BindableProperty CurrentWebSourceProperty = BindableProperty.Create(nameof(CurrentWebSource), typeof(WebViewSource), typeof(MainWebPage));

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        public WebViewSource CurrentWebSource
        {
            get => (WebViewSource)GetValue(CurrentWebSourceProperty);
            set => SetValue(CurrentWebSourceProperty, value);
        }

        public MainWebPage()
        {
            Title = "Fast Boost";
            var webView = new pritevelWebView();
            // Both bindings use the page itself as their source, so they follow its own properties
            // and ignore any BindingContext.
            webView.SetBinding(WebView.SourceProperty, new Binding(nameof(CurrentWebSource), source: this));
            var indicator = new ActivityIndicator();
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsLoading), source: this));
            // Both children sit in the grid's single cell, so the indicator draws over the web
            // view.
            Content = new Grid { Children = { webView, indicator } };
        }
    }
}
