// Stand-ins for Iconize, Xamarin.Forms.Themes and Xamarin.InAppBilling, which no package registry
// serves for this platform: the members that pritevel.Droid calls.
using System;
using Android.App;
using Android.Content;

namespace Plugin.Iconize
{
    public static class Iconize
    {
        public static void With(Fonts.FontAwesomeModule module) { }
    }
}

namespace Plugin.Iconize.Fonts
{
    public class FontAwesomeModule
    {
    }
}

namespace FormsPlugin.Iconize.Droid
{
    public static class IconControls
    {
        public static void Init() { }
    }
}

namespace Xamarin.Forms.Themes
{
    public class LightThemeResources
    {
    }
}

namespace Xamarin.Forms.Themes.Android
{
    public class UnderlineEffect
    {
    }
}

namespace Xamarin.InAppBilling
{
    public static class ItemType
    {
        public const string Product = "inapp";
    }

    public class InAppBillingServiceConnection
    {
        public InAppBillingServiceConnection(Activity activity)
        {
            BillingHandler = new BillingHandler(activity);
        }

        public BillingHandler BillingHandler { get; }
    }

    /// <summary>
    /// Starts the store's purchase screen for a result, and reads that result.
    /// </summary>
    public class BillingHandler
    {
        const int PurchaseRequestCode = 1001;
        readonly Activity activity;
        string sku;

        public BillingHandler(Activity activity)
        {
            this.activity = activity;
        }

        public event Action<string> OnProductPurchased;
        public event Action OnUserCanceled;
        public event Action<int, string> OnProductPurchasedError;

        public void BuyProduct(string sku, string itemType, string payload)
        {
            // The item type and payload are dropped, and the Intent sent is empty, where the
            // library asks Google Play's billing service for a buy intent for that sku.
            this.sku = sku;
            activity.StartActivityForResult(new Intent(), PurchaseRequestCode);
        }

        public void HandleActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode != PurchaseRequestCode)
                return;
            if (resultCode == Result.Ok)
                OnProductPurchased?.Invoke(sku);
            else if (resultCode == Result.Canceled)
                OnUserCanceled?.Invoke();
            else
                OnProductPurchasedError?.Invoke((int)resultCode, sku);
        }
    }
}
