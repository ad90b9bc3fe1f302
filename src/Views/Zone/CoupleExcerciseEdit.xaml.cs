/*
 * Hosts a Xamarin.Forms page for writing a new couple-exercise entry or editing one, with a ME/YOU
 * toggle, a text input, and save and back buttons. The constructor builds the view model, loads
 * any passed element, picks a banner, wires the buttons and paints the toggle. Saving builds an
 * element from the chosen person and input text, validates it through the view model, then hands
 * it to CreateElementAsync and leaves the page.
 */
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.Zone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoupleExcerciseEdit : ContentPage
    {
        /// <summary>
        /// Without a passed element this keeps the enum's default value until a toggle button is
        /// pressed.
        /// </summary>
        private CoupleExcerciseEnum _currentPerson;
        public CoupleExcerciseElement EditData { get; set; }
        public CoupleExcerciseViewModel ViewModel { get; set; }
        public CoupleExcerciseEdit(bool isEditing, CoupleExcerciseElement element = null)
        {
            ViewModel = new CoupleExcerciseViewModel();
            // Must run before SetEditData and the handler wiring, because both use the named XAML
            // controls.
            InitializeComponent();
            if (element != null)
            {
                this.EditData = element;
                // Restores the loaded element's person and text, so an edit keeps its side.
                SetEditData();
            }
            SetHeader(isEditing);
            SetButtonClickHandlers();
            // SetEditData sets the person field without repainting, so this call paints the toggle
            // after any load.
            SetButtonsBackground();
        }
        /// <summary>
        /// The ME and YOU handlers change the person through here so the highlight always follows
        /// the value.
        /// </summary>
        private void SetCurrentPerson(CoupleExcerciseEnum who)
        {
            _currentPerson = who;
            SetButtonsBackground();
        }
        /// <summary>
        /// Resets both buttons to gray before highlighting one, so any value other than ME
        /// highlights YOU.
        /// </summary>
        private void SetButtonsBackground()
        {
            Color greenBackground = (Color)Application.Current.Resources["ColorGreen"];
            Color grayBackground = (Color)Application.Current.Resources["ColorGrayLight"];
            this.MeButton.BackgroundColor = grayBackground;
            this.YouButton.BackgroundColor = grayBackground;
            this.MeButton.TextColor = Color.Gray;
            this.YouButton.TextColor = Color.Gray;
            if (_currentPerson == CoupleExcerciseEnum.ME)
            {
                this.MeButton.BackgroundColor = greenBackground;
                this.MeButton.TextColor = Color.White;
            }
            else
            {
                this.YouButton.BackgroundColor = greenBackground;
                this.YouButton.TextColor = Color.White;
            }
        }
        private void SetEditData()
        {
            this._currentPerson = EditData.Type;
            this.EntryInput.SetText(EditData.Text);
        }
        private void SetButtonClickHandlers()
        {
            this.BackButton.Clicked += async (sender, args) =>
            {
                await Navigation.PopAsync();
                return;
            };
            this.SaveButton.Clicked += async (sender, args) =>
            {
                await SaveEntryAsync(sender, args);
                return;
            };
            this.MeButton.Clicked += (sender, args) =>
            {
                SetCurrentPerson(CoupleExcerciseEnum.ME);
                return;
            };
            this.YouButton.Clicked += (sender, args) =>
            {
                SetCurrentPerson(CoupleExcerciseEnum.YOU);
                return;
            };
        }
        private void SetHeader(bool isEditing)
        {
            // The banner depends only on isEditing, not on whether an element was passed.
            string imagePath = isEditing ? ReturnPath("EDYTUJWPISbanner") : ReturnPath("NOWYWPISbanner");
            this.HeaderImage.Source = ImageSource.FromResource(imagePath);
        }
        private string ReturnPath(string fileName)
        {
            // For example, "NOWYWPISbanner" becomes "MelbeRel.Images.MyZone.NOWYWPISbanner.png",
            // an embedded resource name.
            return $"MelbeRel.Images.MyZone.{fileName}.png";
        }
        private async Task SaveEntryAsync(object sender, EventArgs args)
        {
            CoupleExcerciseElement element = new CoupleExcerciseElement()
            {
                Id = Guid.NewGuid().ToString(),
                Type = this._currentPerson,
                Text = this.EntryInput.Text
            };
            // A null message means the element passed validation.
            string errorMessage = ViewModel.ValidateElementData(element);
            if (errorMessage != null)
            {
                // The page stays open so the user can correct the input and save again.
                this.ErrorLabel.IsVisible = true;
                this.ErrorLabel.Text = errorMessage;
                return;
            }
            if (EditData != null)
            {
                // Validation saw a fresh Guid; an edit then reuses the loaded element's Id
                // instead.
                element.Id = EditData.Id;
            }
            await ViewModel.CreateElementAsync(element);
            await Navigation.PopAsync();
        }
    }
}
