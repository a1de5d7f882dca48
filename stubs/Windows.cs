// Stands in for the parts of Windows that the tasks call; toasts and tiles go to the console.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Windows.ApplicationModel.Background
{
    public interface IBackgroundTask
    {
        void Run(IBackgroundTaskInstance taskInstance);
    }

    public interface IBackgroundTaskInstance
    {
        BackgroundTaskDeferral GetDeferral();
    }

    public sealed class BackgroundTaskDeferral : TaskCompletionSource
    {
        public void Complete() => TrySetResult();
    }

    // The system's part: runs a task as Windows would, until it completes its deferral.
    public sealed class BackgroundTaskHost : IBackgroundTaskInstance
    {
        private readonly BackgroundTaskDeferral deferral = new BackgroundTaskDeferral();

        public BackgroundTaskDeferral GetDeferral() => deferral;

        public static Task Run(IBackgroundTask task)
        {
            var host = new BackgroundTaskHost();
            task.Run(host);
            return host.deferral.Task;
        }

        // args: a task class of Lorrovik.BackgroundTasks, or RecipeService and its address.
        public static void Main(string[] args)
        {
            if (args[0] == "RecipeService")
            {
                Lorrovik.Stubs.RecipeService.Start(args[1]).Wait();
                return;
            }
            Type type = Type.GetType("Lorrovik.BackgroundTasks." + args[0], true);
            Run((IBackgroundTask)Activator.CreateInstance(type)).Wait();
        }
    }
}

namespace Windows.Storage
{
    public interface IStorageItem
    {
    }

    public sealed class StorageFile(string path) : IStorageItem
    {
        public readonly string Path = path;
    }

    public sealed class StorageFolder(string path) : IStorageItem
    {
        public readonly string Path = path;

        /// <summary>
        /// Only files are found here, so a folder with that name gives null, unlike Windows, where
        /// this also returns folders.
        /// </summary>
        public Task<IStorageItem> TryGetItemAsync(string name)
        {
            string file = System.IO.Path.Combine(Path, name);
            return Task.FromResult<IStorageItem>(File.Exists(file) ? new StorageFile(file) : null);
        }
    }

    public sealed class ApplicationData
    {
        public static readonly ApplicationData Current = new ApplicationData();

        /// <summary>
        /// Each read creates LocalState under the current directory, unlike Windows, where this is
        /// the app's own data folder.
        /// </summary>
        public StorageFolder LocalFolder => new StorageFolder(Directory.CreateDirectory("LocalState").FullName);
    }

    public static class FileIO
    {
        public static Task<string> ReadTextAsync(StorageFile file) => File.ReadAllTextAsync(file.Path);
    }
}

namespace Windows.Data.Xml.Dom
{
    public sealed class XmlDocument : System.Xml.XmlDocument
    {
    }
}

namespace Windows.UI.Notifications
{
    using Windows.Data.Xml.Dom;

    public enum NotificationSetting
    {
        Enabled, DisabledForApplication, DisabledForUser, DisabledByGroupPolicy, DisabledByManifest
    }

    public sealed class ToastNotification(XmlDocument content)
    {
        public readonly XmlDocument Content = content;
        public DateTimeOffset ExpirationTime;
    }

    public sealed class ToastNotifier
    {
        /// <summary>
        /// The setting is a static field that tests can assign, unlike Windows, where it reports
        /// the user's and the system's choice.
        /// </summary>
        public NotificationSetting Setting => ToastNotificationManager.Setting;

        public void Show(ToastNotification toast) =>
            Console.WriteLine("toast until " + toast.ExpirationTime + ": " + toast.Content.OuterXml);
    }

    public static class ToastNotificationManager
    {
        public static NotificationSetting Setting = NotificationSetting.Enabled;

        public static ToastNotifier CreateToastNotifier() => new ToastNotifier();
    }

    public sealed class TileNotification(XmlDocument content)
    {
        public readonly XmlDocument Content = content;
    }

    public sealed class TileUpdater
    {
        public void Update(TileNotification tile) => Console.WriteLine("tile: " + tile.Content.OuterXml);

        public void Clear() => Console.WriteLine("tile cleared");
    }

    public static class TileUpdateManager
    {
        public static TileUpdater CreateTileUpdaterForApplication() => new TileUpdater();
    }
}
