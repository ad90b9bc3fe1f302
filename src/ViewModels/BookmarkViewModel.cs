/*
 * Keeps bookmarks in a static in-memory dictionary keyed by bookmark Id and mirrors each one as an
 * encrypted JSON file named after its Id in a SavedBookmarks folder under local application data.
 * GetBookmarksAsync rebuilds the dictionary from those files, while saving and deleting update
 * both the file and the dictionary. InitializeBookmarks or GetBookmarksAsync must run first,
 * because the other methods use the dictionary directly.
 */
using MelbeRel.Classes;
using MelbeRel.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace MelbeRel.ViewModels
{
    public class BookmarkViewModel
    {
        /// <summary>
        /// Null until InitializeBookmarks or GetBookmarksAsync assigns it.
        /// </summary>
        public static IDictionary<string, Bookmark> BookmarksDictionary { get; private set; }

        public static void InitializeBookmarks()
        {
            BookmarksDictionary = new Dictionary<string, Bookmark>();
        }

        public static async Task GetBookmarksAsync()
        {
            string bookmarksPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SavedBookmarks");
            // Creating the folder on first run keeps GetFiles from throwing when nothing has been
            // saved yet.
            if(!Directory.Exists(bookmarksPath))
            {
                Directory.CreateDirectory(bookmarksPath);
            }
            var files = Directory.GetFiles(bookmarksPath);
            IDictionary<string, Bookmark> bookmarks = new Dictionary<string, Bookmark>();
            foreach(var file in files)
            {
                // GetFiles returns full paths, and Path.Combine returns a rooted second argument
                // unchanged, so each listed file is read as is, whatever its extension.
                var decrypted = await EncryptionManager.DecryptAsync(await ResourceTextFileReader.ReadFromFile(Path.Combine(bookmarksPath, file)));
                Bookmark bookmark = JsonConvert.DeserializeObject<Bookmark>(decrypted);
                // Add throws if two files hold the same Id.
                bookmarks.Add(bookmark.Id, bookmark);
            }
            // The new dictionary replaces the old one only after every file has loaded, so a
            // failure on any file keeps the previous set.
            BookmarksDictionary = bookmarks;
        }

        public static void DeleteBookmark(Bookmark data)
        {
            string bookmarksPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SavedBookmarks");
            string file = Path.Combine(bookmarksPath, data.Id + ".txt");

            File.Delete(file);

            BookmarksDictionary.Remove(data.Id);
        }
        
        public static bool CheckBookmark(string bookmarkId)
        {
            return BookmarksDictionary.ContainsKey(bookmarkId);
        }

        public static async Task SaveBookmarksAsync(Bookmark bookmark)
        {
            string bookmarksPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SavedBookmarks");
            string path = Path.Combine(bookmarksPath, bookmark.Id + ".txt");

            var encrypted = await EncryptionManager.EncryptAsync(JsonConvert.SerializeObject(bookmark));

            // The file is written before the dictionary entry, so if the Id is already present the
            // file is overwritten and then Add throws.
            System.IO.File.WriteAllText(path, encrypted);
            
            BookmarksDictionary.Add(bookmark.Id, bookmark);
        }

        public static void ClearBookmarks()
        {
            // Only memory is cleared, so the files remain and the next GetBookmarksAsync loads
            // them again.
            BookmarksDictionary.Clear();
        }
    }
}
