/*
 * Registers a user from the password, repeated password, security question and answer fields. It
 * stops with the validator's message if validation fails. Otherwise it registers the user, loads
 * bookmarks, and then either pops back or opens MyZone, depending on the constructor flag.
 */
using MelbeRel.Models;
using MelbeRel.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        bool _goBack = false;

        /// <summary>
        /// goBack returns to the calling page after registering, as LoginPage does; otherwise the
        /// private area opens.
        /// </summary>
        public RegisterPage(bool goBack = false)
        {
            _goBack = goBack;
            InitializeComponent();
            RegisterButton.Clicked += async (sender, args) => await RegisterUser();
        }

        async Task RegisterUser()
        {
            var newUser = new UserData
            {
                Password = PasswordEntry.Text,
                RePassword = RePasswordEntry.Text,
                Question = QuestionEntry.Text,
                Answer = AnswerEntry.Text
            };

            // Only the first validation error is shown.
            string error = UserViewModel.ValidateRegistration(newUser);
            // ValidateRegistration returns null when the data passes, and the message to show when
            // it fails.
            if (error != null)
            {
                ErrorLabel.Text = error;
                ErrorLabel.IsVisible = true;
                return;
            }

            await UserViewModel.RegisterUserAsync(newUser);
            await BookmarkViewModel.GetBookmarksAsync();
            if (_goBack)
                await Navigation.PopAsync();
            else
                await Navigation.PushAsync(new MyZone());

            // After the push to MyZone, this takes the form out from under it, so going back from
            // MyZone does not return to registration.
            Navigation.RemovePage(this);
        }
    }
}
