/*
 * Runs each background task through the stub host while the stub recipe service listens at the
 * address the platform service reads. It then checks what the stubs write to the console. The
 * static constructor prepares the local folder, the environment setting and the listener once,
 * before any test runs. Run swaps Console output for a string writer, so a task's toasts or tile
 * updates come back as text.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Windows.ApplicationModel.Background;
using Windows.UI.Notifications;
using Xunit;
using Lorrovik.BackgroundTasks;
using Lorrovik.Stubs;

public class TaskTests
{
    static TaskTests()
    {
        Directory.CreateDirectory("LocalState");
        Environment.SetEnvironmentVariable("LORROVIK_SERVICE", "http://127.0.0.1:5081/");
        // The discarded listener task keeps serving for the whole run, at the address set just
        // above.
        _ = RecipeService.Start("http://127.0.0.1:5081/");
    }

    private static async Task<string> Run(IBackgroundTask task)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        await BackgroundTaskHost.Run(task);
        return output.ToString();
    }

    [Fact]
    public async Task ReminderShowsTheSavedRecipe()
    {
        File.WriteAllText("LocalState/rr.yum", "{'ServerId': 42, 'Name': 'Pea <soup> & ham'}");
        string toast = await Run(new RecipeReminderTask());
        Assert.Contains("launch=\"recipe/42\"", toast);
        Assert.Contains("Pea &lt;soup&gt; &amp; ham", toast);
        ToastNotificationManager.Setting = NotificationSetting.DisabledForUser;
        Assert.Empty(await Run(new RecipeReminderTask()));
        ToastNotificationManager.Setting = NotificationSetting.Enabled;
        File.Delete("LocalState/rr.yum");
        Assert.Empty(await Run(new RecipeReminderTask()));
    }

    [Fact]
    public async Task TileShowsTheRecipeOfTheDay()
    {
        File.WriteAllText("LocalState/token.yum", "secret");
        File.WriteAllText("recipes.json", "[{'ServerId': 7, 'Name': 'Fish & chips'}]");
        string tile = await Run(new TileUpdateTask());
        Assert.Contains("<text>Fish &amp; chips</text>", tile);
        Assert.Contains("-310.jpg\"", tile);
        File.WriteAllText("recipes.json", "[]");
        // An empty list makes the stub reply null, so GlanceService returns a null recipe and the
        // test expects the tile to be cleared.
        Assert.Equal("tile cleared", (await Run(new TileUpdateTask())).Trim());
        File.Delete("LocalState/token.yum");
        Assert.Empty(await Run(new TileUpdateTask()));
    }
}
