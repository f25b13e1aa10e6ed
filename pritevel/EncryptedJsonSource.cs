using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using ModernHttpClient;
using Xamarin.Forms.Pages;

namespace pritevel
{
    /// <summary>
    /// JSON of the backend: fetched from Uri and decrypted with App.MasterKey.
    /// </summary>
    public class EncryptedJsonSource : JsonSource
    {
        public Uri Uri { get; set; }

        public override async Task<string> GetJson()
        {
            using (var httpClient = new HttpClient(new NativeMessageHandler()))
            {
                var data = Crypto.Decrypt(await httpClient.GetByteArrayAsync(Uri), App.MasterKey);
                return Encoding.UTF8.GetString(data);
            }
        }
    }
}
