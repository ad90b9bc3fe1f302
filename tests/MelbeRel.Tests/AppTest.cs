using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MelbeRel.Classes;
using MelbeRel.Enums;
using MelbeRel.Host;
using MelbeRel.Views;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelbeRel.Tests
{
    /// <summary>
    /// Each test starts the real App on the phone stand-in with its own data folder and the
    /// app's static state as at a fresh start.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        readonly string _dataFolder = Path.Combine(Path.GetTempPath(), "MelbeRel.Tests." + Guid.NewGuid());
        readonly string _previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        protected Phone Phone { get; private set; }

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataFolder);
            UserManager.tokenSource?.Cancel();
            UserManager.tokenSource = null;
            UserManager.timerTask = null;
            UserManager.IsUserLoggedIn = false;
            UserManager.timerMinutes = 10;
            ForgotPinPage.tryingNumber = 0;
            foreach (ChapterNamesEnum chapter in Enum.GetValues(typeof(ChapterNamesEnum)))
                ChapterInfoHolder.SetMainChapter(chapter, null);
            Phone = Phone.Start();
        }

        public void Dispose()
        {
            Phone.Dispose();
            UserManager.tokenSource?.Cancel();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _previousDataHome);
            Directory.Delete(_dataFolder, true);
        }

        protected string Screen => Phone.Screen();

        protected string DataPath(params string[] parts) => Path.Combine(_dataFolder, Path.Combine(parts));

        /// <summary>Runs app code on the UI thread and gives its result.</summary>
        protected T OnPhone<T>(Func<System.Threading.Tasks.Task<T>> work)
        {
            T result = default;
            Phone.Do(async () => result = await work());
            return result;
        }

        /// <summary>Registers from the main menu, which leaves the user logged in, in the private area.</summary>
        protected void Register()
        {
            Phone.Tap("Moja strefa");
            FillRegistration();
        }

        protected void FillRegistration(string password = "haslo1", string question = "Kolor?", string answer = "Zielony")
        {
            Phone.Type("Hasło", password);
            Phone.Type("Powtórz hasło", password);
            Phone.Type("Pytanie", question);
            Phone.Type("Odpowiedź", answer);
            Phone.Tap("Zapisz hasło");
        }

        /// <summary>Registers, saves the note "Zakupy", logs out and opens the forgotten password page.</summary>
        protected void RegisterWithANoteAndOpenForgottenPassword()
        {
            Register();
            Phone.Tap("Moje notatki");
            Phone.Tap("Nowy wpis");
            Phone.Type("Tytuł", "Zakupy");
            Phone.Type("NoteDescription", "Mleko");
            Phone.Tap("Zapisz wpis");
            Phone.Tap("MyZoneButton");
            Phone.Tap("Wyloguj");
            Phone.Tap("Moja strefa");
            Phone.Tap("Zmień hasło");
        }

        /// <summary>
        /// Taps the thing twice on the screen as it was before the first tap, as a quick double
        /// tap does before the next page is shown.
        /// </summary>
        protected void DoubleTap(string label)
        {
            var number = int.Parse(Regex.Match(Screen, @"\[(\d+)(\] |: )" + Regex.Escape(label)).Groups[1].Value);
            Phone.Tap(number);
            Phone.Tap(number);
        }

        /// <summary>Taps the first thing with the label below the line that holds the text.</summary>
        protected void TapAfter(string text, string label)
        {
            var lines = Screen.Split('\n');
            var line = Array.FindIndex(lines, l => l.Contains(text));
            Phone.Tap(label, lines.Take(line).Count(l => l.Contains("] " + label)) + 1);
        }
    }
}
