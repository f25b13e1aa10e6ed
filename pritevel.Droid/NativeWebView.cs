/*
 * An Android WebView that fetches pages from the app's own host itself and leaves every other host
 * to normal WebView loading. For same-host urls, GET and POST requests go through HttpClient with
 * identifying headers. POST bodies are encrypted and responses are decrypted with App.MasterKey
 * before being shown as HTML. Init installs CustomWebClient and sets the static MainHostName and
 * DeviceIdentifier shared by all instances and the client. A fetched GET page loads into this
 * view, while a POST reply is pushed as a new MainWebPage; afterwards every MainWebPage on the
 * stack has IsLoading cleared.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Webkit;

using Xamarin.Forms;

using Encoding = System.Text.Encoding;

namespace pritevel.Droid
{
    class NativeWebView : Android.Webkit.WebView
    {
        /// <summary>
        /// Host of App.MainUrl, reassigned by each Init. LoadUrl, PostUrl and CustomWebClient
        /// compare against it to decide which urls this code fetches itself.
        /// </summary>
        internal static string MainHostName;
        /// <summary>
        /// Set only once, by the first Init, then sent as the device-identifier header.
        /// </summary>
        internal static string DeviceIdentifier;

        /// <summary>
        /// Value of the os header. Any platform other than iOS or Android is reported as Windows10.
        /// </summary>
        private string OS
        {
            get
            {
                switch (Xamarin.Forms.Device.OS)
                {
                    case TargetPlatform.iOS:
                        return "iOS";
                    case TargetPlatform.Android:
                        return "Android";
                    default:
                        return "Windows10";
                }
            }
        }

        public NativeWebView() : this(Forms.Context)
        {
        }

        public NativeWebView(Context context)
            : base(context)
        {
            Init();
        }

        void Init()
        {
            this.SetWebViewClient(new CustomWebClient());

            // The user agent of pages the WebView loads directly matches the user-agent header
            // that HttpClient sends.
            Settings.UserAgentString = Context.PackageName;
            Settings.JavaScriptEnabled = true;

            MainHostName = new Uri(App.MainUrl).Host;

            if (DeviceIdentifier == null)
                DeviceIdentifier = new Services.Service().DeviceIdentifier;
        }

        /// <summary>
        /// This is async void, so LoadUrl returns before the page arrives. On a success status the
        /// body is decrypted and loaded as UTF-8 HTML. A failed status is thrown and caught below,
        /// like any network or decryption error, and in that case nothing is loaded.
        /// </summary>
        public async void LoadEncryptedUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;

            var app = Application.Current as App;

            try
            {
                using (var httpClient = new System.Net.Http.HttpClient(new ModernHttpClient.NativeMessageHandler()))
                {
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("user-agent", Context.PackageName);
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("os", OS);
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("device-identifier", DeviceIdentifier);
                    // Only GET requests send client-version; PostUrl does not.
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation("client-version", 3.ToString());

                    var result = await httpClient.GetAsync(url);

                    if (result.IsSuccessStatusCode)
                    {
                        var data = Crypto.Decrypt(await result.Content.ReadAsByteArrayAsync(), App.MasterKey);

                        var html = Encoding.UTF8.GetString(data);

                        this.LoadData(html, "text/html", "utf-8");
                    }
                    else
                    {
                        var error = new Exception(await result.Content.ReadAsStringAsync());

                        throw new System.Net.Http.HttpRequestException($"Http error - {result.StatusCode}", error);
                    }
                }
            }
            catch (Exception)
            {
                
            }

            // 刷新导航栈页
            foreach (var page in app.Navigation.Navigation.NavigationStack)
                if (page is MainWebPage)
                    (page as MainWebPage).IsLoading = false;
        }

        public override void LoadUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;

            if (MainHostName == new Uri(url).Host)
                LoadEncryptedUrl(url);

            else base.LoadUrl(url);
        }

        /// <summary>
        /// Same-host posts are encrypted and sent, and the decrypted reply becomes a new
        /// MainWebPage whose HtmlWebViewSource uses the post url as BaseUrl.
        /// </summary>
        public override async void PostUrl(string url, byte[] postData)
        {
            if (string.IsNullOrEmpty(url))
                return;

            if (MainHostName == new Uri(url).Host)
            {
                var app = Application.Current as App;

                // The page on screen is flagged as loading.
                var loadingPage = app.Navigation.Navigation.NavigationStack.LastOrDefault() as MainWebPage;

                // The flag is set only when the top page is a MainWebPage.
                if (loadingPage != null)
                    loadingPage.IsLoading = true;

                MainWebPage newPage = null;
                try
                {
                    using (var httpClient = new System.Net.Http.HttpClient(new ModernHttpClient.NativeMessageHandler()))
                    {
                        httpClient.DefaultRequestHeaders.TryAddWithoutValidation("user-agent", Context.PackageName);
                        httpClient.DefaultRequestHeaders.TryAddWithoutValidation("os", OS);
                        httpClient.DefaultRequestHeaders.TryAddWithoutValidation("device-identifier", DeviceIdentifier);

                        var encryptedPostData = Crypto.Encrypt(postData, App.MasterKey);

                        var result = await httpClient.PostAsync(url, new System.Net.Http.ByteArrayContent(encryptedPostData));

                        if (result.IsSuccessStatusCode)
                        {
                            var data = Crypto.Decrypt(await result.Content.ReadAsByteArrayAsync(), App.MasterKey);

                            var html = Encoding.UTF8.GetString(data);

                            newPage = new MainWebPage
                            {
                                CurrentWebSource = new HtmlWebViewSource { Html = html, BaseUrl = url },
                                IsLoading = true
                            };

                            // The page is pushed with IsLoading set, and the loop below clears it
                            // once the push finishes.
                            await app.Navigation.PushAsync(newPage);
                        }
                        else
                        {
                            var error = new Exception(await result.Content.ReadAsStringAsync());

                            throw new System.Net.Http.HttpRequestException($"Http error - {result.StatusCode}", error);
                        }
                    }
                }
                catch (Exception)
                {
                    // Network, status, decryption and push failures all end here and are reported
                    // to the user with an alert.
                    await app.MainPage.DisplayAlert("Fast Boost", "An error occured during page loading.", "OK");
                }

                // 刷新导航栈页
                foreach (var page in app.Navigation.Navigation.NavigationStack)
                    if (page is MainWebPage)
                        (page as MainWebPage).IsLoading = false;
            }
            else base.PostUrl(url, postData);
        }

    }
}
