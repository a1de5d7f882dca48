using System.Threading.Tasks;
using Caliburn.Micro;
using Lorrovik.Services.LocalStorage;
using Lorrovik.Services.Platform;

namespace Lorrovik.Services.Authentication
{
    public class AuthenticationService
    {
        private readonly IRepository repository;

        public AuthenticationService(IEventAggregator eventAggregator, IRepository repository, PlatformService platformService)
        {
            this.repository = repository;
        }

        // The token saved when the user signed in; null when none was.
        public Task<string> GetTokenAsync()
        {
            return repository.ReadAsync("token.yum");
        }
    }
}
