/*
 * A DataPage subclass whose constructor masks the title and imageUrl keys through its
 * IDataSourceProvider interface.
 */
using Xamarin.Forms;
using Xamarin.Forms.Pages;
using Xamarin.Forms.Xaml;

namespace pritevel
{
	public class TopicDataPage : DataPage
	{
		public TopicDataPage ()
		{
			((IDataSourceProvider)this).MaskKey("title");
			((IDataSourceProvider)this).MaskKey("imageUrl");
		}

	}
}
