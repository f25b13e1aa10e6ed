/*
 * Checks the app's web page: the home screen's content and toolbar, what a renderer keeps after
 * losing its element, how followed links are routed, how a failed load is handled and where a
 * posted form leads.
 */
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace pritevel.Droid
{
    public class WebTests : AppTest
    {
        [Fact]
        public void StartShowsTheDecryptedHomePageWithTopicsAndBoost()
        {
            Assert.Contains("Real followers for your accounts.", WebViewOf(Home).Data);
            Assert.Equal(new[] { "Topics", "Boost" }, Home.ToolbarItems.Select(item => item.Text));
        }

        [Fact]
        public void RendererOutlivesItsElement()
        {
            var renderer = Platform.GetRenderer(Home.Descendants().OfType<WebView>().Single());
            // Clearing the element must leave the native control in place.
            renderer.SetElement(null);
            Assert.NotNull(renderer.Control);
        }

        [Fact]
        public void LinksGoToBillingTheStoreANewPageOrLoadInPlace()
        {
            var webView = WebViewOf(Home);
            // The same purchase link is followed twice, first before TestActivity.Pays is set and
            // then with it true, so both outcomes appear in Output.
            webView.FollowLink(MainUrl + "/Purchase/Followers?ProdId=101");
            Assert.Contains("Fast Boost: The purchase was not completed.", Output);
            TestActivity.Pays = true;
            webView.FollowLink(MainUrl + "/Purchase/Followers?ProdId=101");
            Assert.Contains("Fast Boost: Thank you, your purchase is complete.", Output);
            webView.FollowLink(MainUrl + "/OpenStore/Rate?packageName=pritevel.droid");
            Assert.Contains("Open: market://details?id=pritevel.droid", Output);

            // An outside address loads in the same view, and Home stays the current screen.
            webView.FollowLink("https://example.org/help");
            Assert.Equal("https://example.org/help", webView.Url);
            Assert.Same(Home, Screen);

            // A link under MainUrl instead opens a new MainWebPage, which is read only after it
            // stops loading.
            webView.FollowLink(MainUrl + "/about");
            WaitFor(() => Screen is MainWebPage page && !page.IsLoading);
            Assert.Contains("Tell us how to reach you.", WebViewOf(Screen).Data);
        }

        [Fact]
        public void FailedLoadKeepsTheContentAndClearsLoading()
        {
            var webView = WebViewOf(Home);
            var shown = webView.Data;
            Home.IsLoading = true;
            webView.LoadUrl(MainUrl + "/missing");
            WaitFor(() => !Home.IsLoading);
            // Same compares identity, so the content shown before the failed load must be the very
            // same object afterwards.
            Assert.Same(shown, webView.Data);
        }

        [Fact]
        public void PostOpensTheAnswerWhoseLinksResolveAgainstThePostedUrl()
        {
            WebViewOf(Home).PostUrl(MainUrl + "/contact", Encoding.UTF8.GetBytes("email=ann%40example.org"));
            WaitFor(() => Screen != Home && !Home.IsLoading);
            Assert.Contains("email: ann@example.org", WebViewOf(Screen).Data);

            // The relative link resolves against the posted URL, and the wait needs three pages on
            // the stack with the newest done loading.
            WebViewOf(Screen).FollowLink("home");
            WaitFor(() => Navigation.Navigation.NavigationStack.Count == 3 && !((MainWebPage)Screen).IsLoading);
            Assert.Contains("Real followers for your accounts.", WebViewOf(Screen).Data);
        }
    }
}
