/*
 * Keeps a yes/no choice as a boolean and shows it by painting the chosen button green with white
 * text, the other light gray with gray text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views._CustomViews.MyZone
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class YesNoAnswer : ContentView
	{
		public bool CurrentAnswer { get; set; }

		public YesNoAnswer()
		{
			InitializeComponent();
			SetButtonClickHandlers();
			// Starts on No, so NoButton is highlighted before any click.
			SetCurrentAnswer(false);
		}

		private void SetButtonClickHandlers()
		{
			YesButton.Clicked += (sender, args) => 
			{
				SetCurrentAnswer(true);
			};
			NoButton.Clicked += (sender, args) => 
			{
				SetCurrentAnswer(false);
			};		
		}

		/// <summary>
		/// Ustawia wybraną odpowiedź oraz zmienia kolor przycisków.
		/// </summary>
		public void SetCurrentAnswer(bool answer)
		{
			// Setting CurrentAnswer directly skips the repaint, so this method keeps the colours
			// in step.
			CurrentAnswer = answer;
			SetButtonsBackground();
		}

		private void SetButtonsBackground()
		{
			// Both buttons are reset first, so exactly one stays highlighted after each change.
			ChangeButtonActivity(YesButton, false);
			ChangeButtonActivity(NoButton, false);
			ChangeButtonActivity(CurrentAnswer ? YesButton : NoButton, true);
		}

		private void ChangeButtonActivity(Button button, bool isActive)
		{
			string backgroundColorResource = isActive ? "ColorGreen" : "ColorGrayLight";
			Color textColor = isActive ? Color.White : Color.Gray;
			button.BackgroundColor = (Color)Application.Current.Resources[backgroundColorResource];
			button.TextColor = textColor;
		}
	}
}
