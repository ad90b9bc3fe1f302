// Stand-in for Xamarin.Essentials.SecureStorage, the phone's key store. There is no key store
// here, so the values are kept in one file under the local application data folder, where they
// survive a restart as they would on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SecureStorage.txt");

        /// <summary>
        /// Gives null for a key that was never set or was removed.
        /// </summary>
        public static Task<string> GetAsync(string key)
        {
            Read().TryGetValue(key, out var value);
            return Task.FromResult(value);
        }

        public static Task SetAsync(string key, string value)
        {
            var values = Read();
            values[key] = value;
            Write(values);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var values = Read();
            var removed = values.Remove(key);
            Write(values);
            return removed;
        }

        // One "key=value" line a key, the value escaped so that any text fits on its line.
        static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath))
                return new Dictionary<string, string>();
            return File.ReadAllLines(FilePath)
                .Select(line => line.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0], pair => Uri.UnescapeDataString(pair[1]));
        }

        static void Write(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "=" + Uri.EscapeDataString(pair.Value)));
        }
    }
}
