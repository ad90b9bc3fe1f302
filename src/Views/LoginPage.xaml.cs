/*
 * Handles a PIN login screen. The entered PIN is checked by UserViewModel, and a successful login
 * loads bookmarks. The page then either pops back or opens MyZone, depending on the constructor
 * flag, and takes itself off the navigation stack. The forgot button swaps this page for
 * ForgotPinPage and passes the same flag along. The eye button toggles PIN masking and changes its
 * icon to match.
 */
using Newtonsoft.Json.Linq;
using MelbeRel.Classes;
using MelbeRel.ViewModels;
using MelbeRel.Views;
using MelbeRel.Views.CustomViews;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : ContentPage
	{
        private string _eyeImage;
        /// <summary>
        /// When true, a successful login returns to the page underneath instead of pushing MyZone.
        /// </summary>
        bool _goBack = false;
		public LoginPage(bool goBack = false)
		{
            _goBack = goBack;
            InitializeComponent();
            SetButtonClickHandlers();
		}

        #region Setters

        void SetButtonClickHandlers() 
        {
            PINPopupButton.Clicked += async (sender, args) =>
            {
                await ShowPopup("Dane logowania", "Użyj hasła podanego podczas pierwszego użycia aplikacji.");
            };

            PinButton.Clicked += async (sender, args) =>
            {
                await LoginUser();
            };

            ForgotButton.Clicked += async (sender, args) =>
            {
                await ShowForgotPinScreen();
            };
        }

        #endregion
        #region Methods

        async Task LoginUser() 
        {
            if (await UserViewModel.LoginUserAsync(PinEntry.Text))
            {
                // Bookmarks are loaded only after the PIN is accepted, before any navigation.
                await BookmarkViewModel.GetBookmarksAsync();
                if (_goBack)
                    await Navigation.PopAsync();
                else
                    await Navigation.PushAsync(new MyZone());

                // Drops the login page from the stack, so Back after pushing MyZone cannot reach
                // it again.
                Navigation.RemovePage(this);
            }
            else 
            {
                ErrorLabel.Text = "Nieprawidłowe hasło";
                ErrorLabel.IsVisible = true;
            }
        }
        async Task ShowPopup(string title, string text) 
        {
            await DisplayAlert(title, text, "Ok");
        }

        async Task ShowForgotPinScreen() 
        {
            // The flag is passed on so that ForgotPinPage gets the same return behaviour.
            await Navigation.PushAsync(new ForgotPinPage(_goBack));
            Navigation.RemovePage(this);
        }

        void SeePassword(object sender, EventArgs e)
        {
            SeePasswordButton.Source = ImageSource.FromResource(ReturnPath(GetEyeImage()));
        }

        string GetEyeImage()
        {
            // Each call flips masking as a side effect and then names the icon for the new state.
            // Visible text gives "EyeOpen"; masked text gives "EyeClosed".
            PinEntry.IsPassword = !PinEntry.IsPassword;
            if (!PinEntry.IsPassword)
                return "EyeOpen";
            else
                return "EyeClosed";
        }

        string ReturnPath(string name)
        {
            // Embedded resource path; "EyeOpen" gives "MelbeRel.Images.MyZone.EyeOpen.png".
            return "MelbeRel.Images.MyZone." + name + ".png";
        }

        #endregion
    }
}
