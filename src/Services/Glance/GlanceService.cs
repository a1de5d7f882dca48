/*
 * Fetches the recipe of the day as JSON from the web service, sending the saved token as a bearer
 * header and the wanted image size in the query. It uses the client that
 * PlatformService.PrepareAppStart builds, so that call must come first.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Lorrovik.Models.Entities;
using Lorrovik.Services.Authentication;
using Lorrovik.Services.Platform;

namespace Lorrovik.Services.Glance
{
    public class GlanceService
    {
        private readonly AuthenticationService authenticationService;
        private readonly PlatformService platformService;

        public GlanceService(AuthenticationService authenticationService, PlatformService platformService)
        {
            this.authenticationService = authenticationService;
            this.platformService = platformService;
        }

        // Null when the service has no recipe; a failing status throws.
        public async Task<Recipe> GetRecipeAsync(int imageSize)
        {
            HttpClient client = platformService.HttpClient;
            // The header is set on the shared client's defaults, so it also goes with every later
            // request from that client.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await authenticationService.GetTokenAsync());
            return JsonConvert.DeserializeObject<Recipe>(await client.GetStringAsync("glance?size=" + imageSize));
        }
    }
}
