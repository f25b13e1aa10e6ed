/*
 * Every test shares static state (this console capture, one server and App.Instance), so the
 * assembly attribute runs the tests one at a time. The static constructor's steps depend on their
 * order: the environment variables are set before the server starts and reads PRITEVEL_MAIN_URL,
 * and the console is captured before then too, so the server's "Application started" line can be
 * awaited. Each test then gets a new activity and starts with an empty Output.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace pritevel.Droid
{
    /// <summary>
    /// The app's activity, whose test answers the store's purchase screen with Ok when Pays is set.
    /// </summary>
    public class TestActivity : MainActivity
    {
        public static bool Pays;

        public override void StartActivityForResult(Intent intent, int requestCode)
        {
            if (Pays)
                OnActivityResult(requestCode, Result.Ok, intent);
            else
                base.StartActivityForResult(intent, requestCode);
        }
    }

    /// <summary>
    /// Each test starts the app through its activity, against the server stand-in on a free loopback
    /// port, with Realm in a new folder; Output is what the platform printed since.
    /// </summary>
    public abstract class AppTest
    {
        static readonly StringWriter output = new StringWriter();
        protected static readonly string MainUrl;

        static AppTest()
        {
            // Port 0 makes the OS pick a free port, which is read back from LocalEndpoint;
            // stopping the listener releases the port so the server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            MainUrl = $"http://localhost:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();
            Environment.SetEnvironmentVariable("PRITEVEL_MAIN_URL", MainUrl);
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory().FullName);
            Console.SetOut(output);
            // Runs the server's top-level program through its entry point with no arguments; as a
            // background thread it does not keep the test process alive.
            new Thread(() => Assembly.Load("Server").EntryPoint.Invoke(null, new object[] { new string[0] })) { IsBackground = true }.Start();
            WaitFor(() => Output.Contains("Application started"));
        }

        protected AppTest()
        {
            // Pays is static, so it is reset for each test before anything can start a purchase.
            TestActivity.Pays = false;
            new TestActivity().PerformCreate(null);
            WaitFor(() => !Home.IsLoading);
            // Cleared after loading, so Output holds only what the test itself causes.
            output.GetStringBuilder().Clear();
        }

        protected static string Output => output.ToString();
        protected static NavigationPage Navigation => App.Instance.Navigation;
        protected static MainWebPage Home => (MainWebPage)Navigation.RootPage;
        protected static Page Screen => Navigation.CurrentPage;

        protected static Android.Webkit.WebView WebViewOf(Page page) =>
            ((WebViewRenderer)Platform.GetRenderer(page.Descendants().OfType<WebView>().Single())).Control;

        protected static void Tap(string toolbarItem) => Screen.ToolbarItems.Single(item => item.Text == toolbarItem).Command.Execute(null);

        protected static void WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times, 100 ms apart (about ten seconds), then checks once more so
            // that a timeout fails the test.
            for (var tries = 0; tries < 100 && !condition(); tries++)
                Thread.Sleep(100);
            Assert.True(condition());
        }
    }
}
