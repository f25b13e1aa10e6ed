// Stand-in for ModernHttpClient, which no package registry serves: the platform's own handler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
