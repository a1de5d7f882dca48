using System.Threading.Tasks;
using Windows.Storage;

namespace Lorrovik.Services.LocalStorage
{
    public interface IRepository
    {
        Task<string> ReadAsync(string fileName);
    }

    public class Repository : IRepository
    {
        // The text of the file in the app's local folder, or null when it is missing.
        public async Task<string> ReadAsync(string fileName)
        {
            StorageFile file = await ApplicationData.Current.LocalFolder.TryGetItemAsync(fileName) as StorageFile;
            return file == null ? null : await FileIO.ReadTextAsync(file);
        }
    }
}
