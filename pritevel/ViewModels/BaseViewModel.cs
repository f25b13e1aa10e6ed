/*
 * Base class for the app's view models. It provides property-change notification, pass-throughs to
 * alerts on the main page, a one-time start hook, and HTTP helpers that talk to the server in
 * encrypted JSON. For a POST, the request object is serialized to JSON, UTF-8 encoded, encrypted
 * with App.MasterKey and sent as raw bytes. Each response body is decrypted with the same key,
 * decoded and deserialized. LoadAsync wraps a GET so that IsLoading stays true while the request
 * runs and any failure becomes an alert and a null result.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

using pritevel.Pages;
using pritevel.Services;

using Xamarin.Forms;

using ModernHttpClient;

namespace pritevel.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set by the first OnAppearing call, so OnStart runs at most once per instance.
        /// </summary>
        bool _started;
        bool isLoading;
        bool _isBusy;

        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                // Raises no notification when the value is unchanged; the event's property name
                // "IsLoading" comes from CallerMemberName.
                if (isLoading == value)
                    return;

                isLoading = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Both go through Application.Current cast with "as", so App is null when the current
        /// application is not an App.
        /// </summary>
        protected NavigationPage Navigation => App.Navigation;
        protected App App => Application.Current as App;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
                        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        /// <summary>
        /// These forward to App.MainPage; because of "?.", a null MainPage makes the returned Task
        /// itself null rather than a completed task.
        /// </summary>
        public Task DisplayAlertAsync(string title, string message, string cancel)
                        => App.MainPage?.DisplayAlert(title, message, cancel);
        public Task<bool> DisplayAlertAsync(string title, string message, string accept, string cancel)
                        => App.MainPage?.DisplayAlert(title, message, accept, cancel);
        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] actions)
                        => App.MainPage?.DisplayActionSheet(title, cancel, destruction, actions);
        /// <summary>
        /// Every read builds a new Command, which pushes a new NativeMyOrdersPage bound to a fresh
        /// NativeMyOrdersViewModel.
        /// </summary>
        public ICommand MyOrders => new Command(async () => await Navigation.PushAsync(new NativeMyOrdersPage{BindingContext = new NativeMyOrdersViewModel() }));
        public ICommand EarnCreditsCommand => null;

        protected async Task<T> ClientGetAsync<T>(string url) where T : class
        {
            // Each call builds, and then disposes, its own HttpClient on the native message handler.
            using var httpClient = new HttpClient(new NativeMessageHandler());
            var ServiceProvider = DependencyService.Get<IpritevelService>();
            // TrimEnd strips every trailing slash from MainUrl before one is added, so a MainUrl
            // of "x//" and a url of "y" give "x/y".
            var Uri = $"{App.MainUrl.TrimEnd('/')}/{url}";

            // The same four headers go on every request; TryAddWithoutValidation skips header
            // format checks, and client-version is always sent as "3".
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("user-agent", ServiceProvider.PackageName);
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("os", App.OS);
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("device-identifier", ServiceProvider.DeviceIdentifier);
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("client-version", 3.ToString());

            var response = await httpClient.GetAsync(Uri);

            // A non-success status throws HttpRequestException here, so only bodies from
            // successful responses reach decryption.
            response.EnsureSuccessStatusCode();

            var encryptedBytes = await response.Content.ReadAsByteArrayAsync();
            // The whole body is treated as one encrypted payload and decrypted with the same
            // App.MasterKey that ClientPostAsync uses to encrypt.
            var rawBytes = Crypto.Decrypt(encryptedBytes, App.MasterKey);

            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(rawBytes, 0, rawBytes.Length));
        }

        /// <summary>
        /// Builds the URL and headers exactly as ClientGetAsync does, but sends the encrypted JSON
        /// of request as the body.
        /// </summary>
        protected async Task<TResult> ClientPostAsync<TRequest, TResult>(string url, TRequest request)
            where TRequest : class
            where TResult : class
        {
            var ServiceProvider = DependencyService.Get<IpritevelService>();
            using var httpClient = new HttpClient(new NativeMessageHandler());
            var Uri = $"{App.MainUrl.TrimEnd('/')}/{url}";

            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("user-agent", ServiceProvider.PackageName);
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("os", App.OS);
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("device-identifier", ServiceProvider.DeviceIdentifier);
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("client-version", 3.ToString());

            // JSON serialize a C# object
            var json = JsonConvert.SerializeObject(request);
            // Encrypt the JSON data
            var encryptedBytes = Crypto.Encrypt(Encoding.UTF8.GetBytes(json), App.MasterKey);

            // Send a request to server
            var response = await httpClient.PostAsync(Uri, new ByteArrayContent(encryptedBytes));

            response.EnsureSuccessStatusCode();

            var responseEncryptedBytes = await response.Content.ReadAsByteArrayAsync();
            var responseRawBytes = Crypto.Decrypt(responseEncryptedBytes, App.MasterKey);

            // Json.NET returns null when the decrypted text is the JSON literal null, so callers
            // can get null without any exception.
            var result = JsonConvert.DeserializeObject<TResult>(Encoding.UTF8.GetString(responseRawBytes, 0, responseRawBytes.Length));
            return result;
        }
        /// <summary>
        /// ClientGetAsync with IsLoading set meanwhile; a failure alerts and gives null.
        /// </summary>
        protected async Task<T> LoadAsync<T>(string url, string what) where T : class
        {
            // Set before the request and cleared in finally, so a bound loading indicator turns
            // off after success and after failure alike.
            IsLoading = true;
            try
            {
                return await ClientGetAsync<T>(url);
            }
            catch (Exception)
            {
                // Any exception, whether from the network, the status check, decryption or JSON
                // parsing, ends here, so callers must treat null as failure.
                await DisplayAlertAsync("Fast Boost", $"An error occured during {what} loading.", "OK");
                return null;
            }
            finally
            {
                IsLoading = false;
            }
        }

        public virtual void OnStart() { }
        /// <summary>
        /// Subclasses that override this must call the base method, or OnStart never runs.
        /// </summary>
        public virtual void OnAppearing()
        {
            if (!_started)
            {
                _started = true;
                OnStart();
            }
        }


        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                    return;

                ChangeAndNotify(ref _isBusy, value);
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// Returns true only when it stored a different value and raised PropertyChanged, so
        /// callers can limit follow-up work to real changes; EqualityComparer&lt;T&gt;.Default uses
        /// the type's own Equals.
        /// </summary>
        protected bool ChangeAndNotify<T>(ref T property, T value, [CallerMemberName] string propertyName = "")
        {
            if (!EqualityComparer<T>.Default.Equals(property, value))
            {
                property = value;
                OnPropertyChanged(propertyName);
                return true;
            }

            return false;
        }


    }
}
