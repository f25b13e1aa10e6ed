// Stand-in for Xamarin.Forms.Platform.Android, which runs only on a device: Forms.Init gives
// Xamarin.Forms its platform services and registers the ExportRenderer and Dependency attributes;
// LoadApplication shows the pages, creates their registered renderers and answers alerts.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// The caller's thread is the main thread; a uri to open is printed.
    /// </summary>
    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Runs the action at once on the calling thread, where Xamarin.Forms on Android posts it
        /// to the UI thread's looper.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();
        public Ticker CreateTicker() => null;
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        /// <summary>
        /// This and GetMD5Hash return the input unhashed, where Xamarin.Forms returns a hash of it.
        /// </summary>
        public string GetHash(string input) => input;
        public string GetMD5Hash(string input) => input;
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => null;
        public IIsolatedStorageFile GetUserStoreForApplication() => null;
        public void OpenUriAction(Uri uri) => Console.WriteLine($"Open: {uri.OriginalString}");
        /// <summary>
        /// The callback is never called, where Xamarin.Forms calls it every interval for as long as
        /// it returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) { }
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
    }

    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, WebViewRenderer> renderers = new ConditionalWeakTable<VisualElement, WebViewRenderer>();

        public static WebViewRenderer GetRenderer(VisualElement element) => renderers.TryGetValue(element, out var renderer) ? renderer : null;

        /// <summary>
        /// Creates the registered renderers of a page that comes on screen, then tells it so.
        /// </summary>
        internal static void Show(Page page)
        {
            foreach (var element in page.Descendants().OfType<VisualElement>())
                if (GetRenderer(element) == null && Registrar.Registered.GetHandlerForObject<WebViewRenderer>(element) is WebViewRenderer renderer)
                {
                    renderers.Add(element, renderer);
                    renderer.SetElement(element);
                }
            page.SendAppearing();
        }
    }

    public class WebViewRenderer : IRegisterable
    {
        public WebView Element { get; private set; }
        public global::Android.Webkit.WebView Control { get; private set; }
        protected Context Context => Forms.Context;

        public void SetElement(VisualElement element)
        {
            Element = (WebView)element;
            OnElementChanged(new ElementChangedEventArgs<WebView>());
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<WebView> e) { }

        protected void SetNativeControl(global::Android.Webkit.WebView control) => Control = control;
    }

    public class FormsAppCompatActivity : Activity
    {
        static FormsAppCompatActivity()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(FormsAppCompatActivity), Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"{alert.Title}: {alert.Message}");
                // Every alert is answered false, as if its cancel button were pressed, where
                // Xamarin.Forms on Android shows a dialog and waits for the user.
                alert.SetResult(false);
            });
        }

        public static int ToolbarResource { get; set; }
        public static int TabLayoutResource { get; set; }

        /// <summary>
        /// Shows the main page; pages pushed and popped on it come and go as on a device.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            var mainPage = application.MainPage;
            mainPage.IsPlatformEnabled = true;
            if (mainPage is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    stack[stack.Count - 2].SendDisappearing();
                    Platform.Show(e.Page);
                };
                navigation.Popped += (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    Platform.Show(navigation.CurrentPage);
                };
            }
            Platform.Show(mainPage);
        }
    }
}
