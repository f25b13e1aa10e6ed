using Android.Content;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(pritevel.pritevelWebView), typeof(pritevel.Droid.pritevelWebViewRenderer))]

namespace pritevel.Droid
{
    public class pritevelWebViewRenderer : WebViewRenderer
    {
        NativeWebView webView;

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            // The native view is created once and kept if the element changes.
            if (webView == null && Element != null)
                webView = new NativeWebView(Context);

            // A disposed renderer gets no new element and has nothing to show.
            if (Element != null)
                SetControl();
        }

        /// <summary>
        /// Url sources go through NativeWebView.LoadUrl and its host check. Html sources are shown
        /// against their BaseUrl, so that relative links resolve.
        /// </summary>
        void SetControl()
        {
            SetNativeControl(webView);

            var urlSource = Element.Source as UrlWebViewSource;

            var htmlSource = Element.Source as HtmlWebViewSource;

            if (urlSource != null && urlSource.Url != null)
                webView.LoadUrl(urlSource.Url);

            else if (htmlSource != null && htmlSource.Html != null)
                webView.LoadDataWithBaseURL(htmlSource.BaseUrl, htmlSource.Html, "text/html", "utf-8", null);
        }
    }
}
