/*
 * Walks from the topics list into one topic and then to the tips screen, checking the data each
 * screen binds along the way.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Pages;
using Xunit;

namespace pritevel.Droid
{
    public class TopicsTests : AppTest
    {
        [Fact]
        public void TopicsListDecryptedOpenTheTopicAndTheTips()
        {
            Tap("Topics");
            var topics = (TopicsDataPage)Screen;
            WaitFor(() => topics.Data != null);
            Assert.Equal(2, topics.Data.Cast<object>().Count());

            // Row index 1 is the second of the two counted entries, and the assertions below
            // expect it to be the topic titled Timing.
            topics.Descendants().OfType<ListView>().Single().NotifyRowTapped(1);
            var topic = (TopicDataPage)Screen;
            var hero = topic.Descendants().OfType<HeroImage>().Single();
            Assert.Equal("Timing", topic.Title);
            Assert.Equal("Timing", hero.Text);
            Assert.Equal("Post in the evening.", hero.Detail);
            // Only the field keys and their order are compared, so the values may change without
            // failing this check.
            Assert.Equal(new[] { "detail", "author" }, topic.Data.Cast<KeyValuePair<string, object>>().Select(field => field.Key));

            Navigation.PopAsync();
            Tap("More...");
            var tips = (ViewModels.PurchaseTipsViewModel)Screen.BindingContext;
            WaitFor(() => tips.Tips != null);
            Assert.Equal("Boost a new post.", tips.Tips[0]);
        }
    }
}
