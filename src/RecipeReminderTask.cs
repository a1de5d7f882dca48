/*
 * Shows a toast reminder for a recipe saved locally, running as a Windows background task. Run
 * first checks that the notifier's setting allows toasts, then reads the local file "rr.yum" and
 * deserializes its JSON text into a Recipe. If that gives a recipe, it builds generic toast XML
 * with the recipe name and a launch argument of "recipe/" plus the ServerId, and shows it with a
 * three-hour expiry. A deferral is held for the whole async body, and any exception is swallowed
 * so the task still completes.
 */
using System;
using System.Net;
using Windows.ApplicationModel.Background;
using Windows.Data.Xml.Dom;
using Windows.Storage;
using Windows.UI.Notifications;
using Newtonsoft.Json;
using Lorrovik.Models.Entities;

namespace Lorrovik.BackgroundTasks
{
    public sealed class RecipeReminderTask : IBackgroundTask
    {
        public async void Run(IBackgroundTaskInstance taskInstance)
        {
            // Run is async void, so without this deferral the system could end the task at the
            // first await, before the file is read or the toast shown.
            BackgroundTaskDeferral deferral = taskInstance.GetDeferral();
            try
            {
                if (canSendToasts())
                {
                    //local variables
                    Recipe recipe = null;
                    // TryGetItemAsync gives null when the file is absent, and the "as" cast gives
                    // null if the item is a folder; either way no toast is shown.
                    StorageFile recipeFile = await ApplicationData.Current.LocalFolder.TryGetItemAsync("rr.yum") as StorageFile;
                    if (recipeFile != null)
                    {
                        string data = await FileIO.ReadTextAsync(recipeFile);

                        // An empty file leaves recipe null, so nothing is shown rather than
                        // passing empty text to the deserializer.
                        if (!string.IsNullOrEmpty(data))
                        {
                            recipe = JsonConvert.DeserializeObject<Recipe>(data);
                        }
                    }

                    if (recipe != null)
                    {
                        // For example, a ServerId of 42 gives the launch argument "recipe/42",
                        // which reaches the app when the user taps the toast.
                        string launch = "recipe/" + recipe.ServerId;
                        // Both the launch value and the recipe name are HTML-encoded, so
                        // characters such as < or & in a name become text instead of breaking the
                        // XML that LoadXml parses.
                        string toastXmlString =
                           @"
                                <toast activationType='foreground' launch='" + WebUtility.HtmlEncode(launch) + @"'>
                                    <visual>
                                        <binding template='ToastGeneric'>
                                            <text id='1'>Recipe Reminder</text>
                                            <text id='2'>" + WebUtility.HtmlEncode(recipe.Name) + @"</text>
                                        </binding>
                                    </visual>
                                </toast>";

                        var toastXml = new XmlDocument();
                        toastXml.LoadXml(toastXmlString);
                        var toast = new ToastNotification(toastXml);
                        // The expiry is three hours after the task runs, measured in UTC.
                        toast.ExpirationTime = DateTimeOffset.UtcNow.AddHours(3);
                        var toastNotifier = ToastNotificationManager.CreateToastNotifier();
                        toastNotifier.Show(toast);
                    }
                    recipe = null;
                }
            }
            catch (Exception)
            {
                //catch empty
            }
            // This sits after the try/catch, so the deferral is released even when reading,
            // parsing or showing fails.
            deferral.Complete();
        }

        /// <summary>
        /// Returns false only for the four disabled settings listed; any other setting leaves the
        /// default of true.
        /// </summary>
        private bool canSendToasts()
        {
            bool result = true;

            ToastNotifier notifier = ToastNotificationManager.CreateToastNotifier();

            switch (notifier.Setting)
            {
                case NotificationSetting.DisabledForApplication:
                    result = false;
                    break;
                case NotificationSetting.DisabledForUser:
                    result = false;
                    break;
                case NotificationSetting.DisabledByGroupPolicy:
                    result = false;
                    break;
                case NotificationSetting.DisabledByManifest:
                    result = false;
                    break;
            }

            return result;
        }
    }
}
