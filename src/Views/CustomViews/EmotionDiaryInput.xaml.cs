/*
 * Shows one diary entry as a tappable card. The constructor stores the entry, loads the XAML and
 * binds the view to itself. It then fills the labels and images from the entry and picks an arrow
 * colour from the emotion argument. Image sources are embedded-resource paths built from enum
 * member names. A tap opens a detail page for the entry unless a page of that type is already on
 * top.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using MelbeRel.Models;
using MelbeRel.Enums;
using Xamarin.CommunityToolkit.Effects;

namespace MelbeRel.Views.CustomViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmotionDiaryInput : ContentView
	{
        public DiaryInput Data { get; set; }
        public Command TouchCommand { get; set; }
		public EmotionDiaryInput (DiaryInput diary, EmotionEnum emotion, bool showNotesLabel = false)
		{
            // Data is set first because SetData and SetNotesLabel read it, and InitializeComponent
            // must run before any named control is touched.
            Data = diary;
            InitializeComponent ();
            TouchCommand = new Command(async () => await OnAreaTappedAsync());
            // Binding to itself is what lets the XAML reach TouchCommand.
            BindingContext = this;
            SetData();
            SetColors(emotion);
            SetNotesLabel(showNotesLabel);
        }
        private void SetNotesLabel(bool showNotesLabel)
        {
            NotesLabel.IsVisible = showNotesLabel;
            NotesLine.IsVisible = showNotesLabel;
            if (showNotesLabel)
            {
                NotesLabel.Text = Data.Notes;
            }
        }
        private void SetData()
        {
            // Only the calendar date is shown, in the current culture's short format.
            DateLabel.Text = Data.Date.Date.ToShortDateString();
            EventLabel.Text = Data.Event;
            // The enum member name becomes part of the resource name, so renaming a member breaks
            // the image lookup.
            EmotionImage.Source = ImageSource.FromResource(ReturnPath(Data.Emotion.ToString()));
            ThoughtsImage.Source = ImageSource.FromResource(ReturnPath(Data.Thoughts.ToString()));
        }
        private void SetColors(EmotionEnum emotion)
        {
            // Any value other than POSITIVE or NEGATIVE falls through to the green arrow.
            if (emotion == EmotionEnum.POSITIVE)
            {
                SetArrowImage("YELLOW");
            }
            else if (emotion == EmotionEnum.NEGATIVE)
            {
                SetArrowImage("PURPLE");
            }
            else
            {
                SetArrowImage("GREEN");
            }
        }
        private void SetArrowImage(string arrowColor)
        {
            ArrowImage.Source = ImageSource.FromResource(ReturnArrowPath(arrowColor));
        }
        private string ReturnPath(string fileName)
        {
            return $"MelbeRel.Images.MyZone.EMOTION_{fileName}_MINI.png";
        }
        private string ReturnArrowPath(string fileName)
        {
            return $"MelbeRel.Images.Chapters.ARROW_{fileName}.png";
        }
        private async Task OnAreaTappedAsync()
        {
            var page = new EmotionDescription(Data);
            // The last stack entry is the current page. Only types are compared, so a detail page
            // for a different entry on top also blocks the push.
            var item = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];

            if (item.GetType() != page.GetType())
            {
                await Navigation.PushAsync(page);
            }
        }
    }
}
