/*
 * Declares a WebView subclass; its empty constructor adds nothing to the base WebView.
 */
using Xamarin.Forms;

namespace pritevel
{
    public class pritevelWebView : WebView
	{
		public pritevelWebView ()
		{
		}
	}
}
