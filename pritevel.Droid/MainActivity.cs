/*
 * Hosts the Xamarin.Forms app on Android. OnCreate opens a Realm instance, sets the toolbar and
 * tab layouts, initialises Forms and the Iconize font icons, and then loads App. Activity results
 * are forwarded to the billing handler when the billing service exists.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace pritevel.Droid
{
    [Activity(Label = "Real Followers Pro", Icon = "@drawable/icon", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            InitRealm();

            ToolbarResource = Resource.Layout.toolbar;
            TabLayoutResource = Resource.Layout.tabs;

            global::Xamarin.Forms.Forms.Init(this, bundle);

            Plugin.Iconize.Iconize.With(new Plugin.Iconize.Fonts.FontAwesomeModule());

            FormsPlugin.Iconize.Droid.IconControls.Init();

            LoadApplication(new App());

            // Taking each theme type's name references those assemblies from code, so the linker
            // keeps them. The strings themselves are never used.
            var _forceLink_0 = typeof(Xamarin.Forms.Themes.LightThemeResources).ToString();
            var _forceLink_4 = typeof(Xamarin.Forms.Themes.Android.UnderlineEffect).ToString();
        }

        /// <summary>
        /// Billing flows return their outcome through this callback, so forwarding it lets the
        /// billing handler complete a purchase. Nothing is forwarded while the service has not been
        /// created.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            if (Droid.Services.Service.BillingService != null)
            {
                Droid.Services.Service.BillingService.BillingHandler.HandleActivityResult(requestCode, resultCode, data);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// The instance is disposed as the method ends. Only the act of opening the database with
        /// this configuration matters at startup.
        /// </summary>
        void InitRealm()
        {
            using var realm = Realms.Realm.GetInstance(new Realms.RealmConfiguration(null, true));
        }

    }
}
