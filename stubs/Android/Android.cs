// Stand-in for Mono.Android, which runs only on a device: the members that pritevel.Droid calls.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }
}

namespace Android.Content
{
    public class Intent
    {
    }

    public class ContentResolver
    {
    }

    public class Context
    {
        /// <summary>
        /// The manifest's package: the lowercased namespace of the app's activity.
        /// </summary>
        public string PackageName => GetType().Namespace.ToLowerInvariant();

        public ContentResolver ContentResolver { get; } = new ContentResolver();
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>
            /// This machine stands for the device: its name is the ANDROID_ID.
            /// </summary>
            public static string GetString(ContentResolver resolver, string name) => name == AndroidId ? Environment.MachineName : null;
        }
    }
}

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        /// <summary>
        /// What Android does to start the activity; the host calls it.
        /// </summary>
        public void PerformCreate(Bundle bundle) => OnCreate(bundle);

        protected virtual void OnCreate(Bundle bundle) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        /// <summary>
        /// No other app runs here to answer: the started activity comes back cancelled.
        /// </summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode) => OnActivityResult(requestCode, Result.Canceled, null);
    }
}

namespace Android.Webkit
{
    public class WebSettings
    {
        public string UserAgentString { get; set; }
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    /// <summary>
    /// Keeps the address and the HTML it is given to show; FollowLink is a tap on a link.
    /// </summary>
    public class WebView
    {
        WebViewClient client;

        public WebView(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string Data { get; private set; }

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        public virtual void LoadUrl(string url) => Show(url, null);

        public virtual void PostUrl(string url, byte[] postData) => Show(url, null);

        public void LoadData(string data, string mimeType, string encoding) => Show(null, data);

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Show(baseUrl, data);

        public void StopLoading() { }

        /// <summary>
        /// As Android does: the link, made absolute against the page, goes to the client, and loads in
        /// place unless the client takes it.
        /// </summary>
        public void FollowLink(string href)
        {
            var url = Url == null ? href : new Uri(new Uri(Url), href).ToString();
            if (client?.ShouldOverrideUrlLoading(this, url) != true)
                Show(url, null);
        }

        void Show(string url, string data)
        {
            Url = url;
            Data = data;
        }
    }
}
