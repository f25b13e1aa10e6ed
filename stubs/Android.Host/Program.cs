// Stand-in for the Android host: starts MainActivity as Android would and prints its screen once
// the home page has loaded: the page's title, its toolbar items and the web view's text.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using pritevel;
using pritevel.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

new MainActivity().PerformCreate(null);
var page = (MainWebPage)App.Instance.Navigation.CurrentPage;
for (var tries = 0; page.IsLoading && tries < 100; tries++)
    Thread.Sleep(100);

var webView = ((WebViewRenderer)Platform.GetRenderer(page.Descendants().OfType<WebView>().Single())).Control;
Console.WriteLine($"== {page.Title} [{string.Join("] [", page.ToolbarItems.Select(item => item.Text))}]");
Console.WriteLine(Regex.Replace(webView.Data ?? "", "<[^>]+>", " ").Trim());
