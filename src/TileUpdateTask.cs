/*
 * Refreshes the app's live tile from a recipe fetched over the network, running as a Windows
 * background task. When the platform service reports internet access, Run prepares the app start,
 * then builds a Repository, an AuthenticationService and a GlanceService that uses it. It asks for
 * recipe 310 and shows its name and image on the tile, or clears the tile if no recipe comes back.
 * Failures are swallowed and the deferral is always completed.
 */
using System;
using Windows.ApplicationModel.Background;
using Caliburn.Micro;
using Lorrovik.Models.Entities;
using Lorrovik.Services.Authentication;
using Lorrovik.Services.Glance;
using Lorrovik.Services.LocalStorage;
using Lorrovik.Services.Platform;

namespace Lorrovik.BackgroundTasks
{
    public sealed class TileUpdateTask : IBackgroundTask
    {
        public async void Run(IBackgroundTaskInstance taskInstance)
        {
            // Keeps the task alive across the await on the recipe request.
            BackgroundTaskDeferral deferral = taskInstance.GetDeferral();
            try
            {
                PlatformService platformService = new PlatformService();
                if (platformService.IsInternetAvailable)
                {
                    // Runs before the repository and services are created.
                    platformService.PrepareAppStart();

                    IRepository repo = new Repository();
                    // No event aggregator is available here, so null is passed to the
                    // authentication service.
                    IEventAggregator ea = null;
                    AuthenticationService authenticationService = new AuthenticationService(ea, repo, platformService);
                    GlanceService glanceService = new GlanceService(authenticationService, platformService);
                    Recipe recipe = await glanceService.GetRecipeAsync(310);

                    if (recipe != null)
                    {
                        platformService.UpdateAppTile(recipe.Name, recipe.ImagePath);
                    }
                    else
                    {
                        // Clearing on a null result means the tile does not keep showing an older
                        // recipe.
                        platformService.ClearAppTile();
                    }
                }
                platformService = null;

            }
            catch (Exception)
            {
                //catch empty
            }

            deferral.Complete();
        }
    }
}
