/*
 * Page for writing a new emotion diary entry or editing an existing one. The constructor creates
 * its own EmotionDiaryViewModel, builds the XAML controls, fills them from a passed entry if there
 * is one, picks the header banner and wires the two buttons. On save, a DiaryInput is rebuilt from
 * the controls and checked by the view model. Any error text is shown in ErrorLabel and the page
 * stays open. A valid entry keeps the edited entry's Id, is passed to CreateDiaryInputAsync, and
 * then the page is popped.
 */
using System;
using System.Threading.Tasks;
using MelbeRel.Models;
using MelbeRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmotionInputEdit : ContentPage
    {
        public DiaryInput EditData { get; set; }
        public EmotionDiaryViewModel ViewModel { get; set; }

        /// <summary>
        /// isEditing only chooses the banner. Whether diary is null decides prefilling and Id
        /// reuse, so the two arguments can disagree.
        /// </summary>
        public EmotionInputEdit(bool isEditing, DiaryInput diary = null)
        {
            ViewModel = new EmotionDiaryViewModel();
            // Must run before SetEditData, because the controls it fills are created by the XAML
            // here.
            InitializeComponent();
            if (diary != null)
            {
                EditData = diary;
                SetEditData();
            }

            SetHeader(isEditing);
            SetButtonClickHandlers();
        }

        private void SetEditData()
        {
            EventDescription.SetText(EditData.Event);
            DatePick.Date = EditData.Date;
            EmotionButtons.SetEmotion(EditData.Emotion);
            EmotionDescription.SetText(EditData.EmotionDescription);
            ThoughtsButtons.SetEmotion(EditData.Thoughts);
            ThoughtsDescription.SetText(EditData.ThoughtsDescription);
            NotesDescription.SetText(EditData.Notes);
        }

        private void SetButtonClickHandlers()
        {
            EmotionDiaryButton.Clicked += async (object sender, EventArgs args) =>
            {
                await Navigation.PopAsync();
            };

            SaveButton.Clicked += async (object sender, EventArgs args) =>
            {
                await SaveEntryAsync(sender, args);
            };
        }

        private void SetHeader(bool isEditing)
        {
            // Resource names follow ReturnPath's pattern, for example "EDYTUJWPISbanner" becomes
            // "MelbeRel.Images.MyZone.EDYTUJWPISbanner.png".
            string filename = isEditing ? ReturnPath("EDYTUJWPISbanner") : ReturnPath("NOWYWPISbanner");

            HeaderImage.Source = ImageSource.FromResource(filename);
        }

        private string ReturnPath(string fileName)
        {
            return $"MelbeRel.Images.MyZone.{fileName}.png";
        }

        /// <summary>
        /// The entry always starts with a fresh Guid. An edit swaps in the old Id only after
        /// validation passes.
        /// </summary>
        private async Task SaveEntryAsync(object sender, EventArgs args)
        {
            DiaryInput entry = new DiaryInput()
            {
                Id = Guid.NewGuid().ToString(),
                Event = EventDescription.Text,
                Date = DatePick.Date,
                Emotion = EmotionButtons.currentEmotion,
                EmotionDescription = EmotionDescription.Text,
                Thoughts = ThoughtsButtons.currentEmotion,
                ThoughtsDescription = ThoughtsDescription.Text,
                Notes = NotesDescription.Text
            };

            string validationErrors = ViewModel.ValidateDiaryInput(entry);

            // A null result means the entry is valid. Any string is shown as-is and the save
            // stops.
            if (validationErrors != null)
            {
                ErrorLabel.IsVisible = true;
                ErrorLabel.Text = validationErrors;
                return;
            }

            if (EditData != null)
            {
                // Reusing the edited entry's Id means CreateDiaryInputAsync receives the same Id
                // as the original instead of a new one.
                entry.Id = EditData.Id;
            }

            await ViewModel.CreateDiaryInputAsync(entry);
            await Navigation.PopAsync();
        }

        private void OpenDatePicker(object sender, EventArgs e)
        {
            // Focusing the date picker is how this handler brings up date selection.
            DatePick.Focus();
        }
    }
}
