using MelbeRel.Models;
using MelbeRel.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Shapes;
using MelbeRel.Classes;

namespace MelbeRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ComingOutExcerciseEdit : ContentPage
	{
		public ComingOutExcerciseElement Data { get; set; }
		public string EditDataId { get; set; }
		public ComingOutExcerciseViewModel ViewModel { get; set; }

		/// <summary>
		/// Strona z formularzem do edycji wpisu ćwiczenia przygotowanie do coming-outu.
		/// </summary>
		/// <param name="isEditing"> Parametr określający czy formularz jest tworzony w celu edycji istniejącego wpisu czy dodania nowego. </param>
		/// <param name="element"> Wpis, który będzie edytowany. Musi pasować do danego formularza. </param>
		public ComingOutExcerciseEdit(bool isEditing, ComingOutExcerciseElement element = null)
		{
			// The view model must exist before InitializeComponent, since XAML-wired handlers may
			// use it.
			ViewModel = new ComingOutExcerciseViewModel();
			InitializeComponent();

			// Jeżeli nie null to wpis jest edytowany i zostaną wypełnione jego dane.
			if (element != null)
			{
				// The passed entry is edited in place, so field changes reach the caller's object
				// even if saving is abandoned.
				Data = element;
				EditDataId = Data.Id;
				SetEditData();
			}
			// Jeżeli null to tworzony jest nowy wpis, więc podmieniane jest do niego zwykłe Data.
			else
			{
				Data = new ComingOutExcerciseElement();
			}
			SetHeader(isEditing);
			SetButtonClickHandlers();
		}

		private void SetEditData()
		{
			PersonToTell.Text = Data.PersonToTell;
			ReadyForStep.SetCurrentAnswer(Data.IsReady);
			ComfortMyWay.SetCurrentAnswer(Data.HasComfort);
			IsSafe.SetCurrentAnswer(Data.IsSafe);
			WhatToSay.SetText(Data.WhatToSay);
			GoodPlace.SetCurrentAnswer(Data.HasGoodPlace);
			GoodPlaceDescription.SetText(Data.HasGoodPlaceDescription);
			RequestDescription.SetText(Data.RequestDescription);
			WhatHelp.SetText(Data.WhatKindOfHelp);
			SurprisingReaction.SetText(Data.SurprisingReaction);
			NoReaction.SetText(Data.NoReaction);
			BadReaction.SetText(Data.BadReaction);

			// Checking a button here fires RadioButtonCheck, which writes the same text back into
			// Data.
			SetRadioButtonCheck(SayingWayStackLayout, Data.HowToDoIt);
			SetRadioButtonCheck(ReactionStackLayout, Data.DoesKnow);
			SetRadioButtonCheck(TimeStackLayout, Data.TimeForThinking);
			SetRadioButtonCheck(RequestStackLayout, Data.Request);
			SetRadioButtonCheck(AdditionalQuestionsStackLayout, Data.AdditionalQuestions);
		}

		/// <summary>
		/// Zaznaczenie RadioButtona o treści taki sam jak dany parametr.
		/// </summary>
		/// <param name="layout"> Layout z listą przycisków. </param>
		/// <param name="text"> Treść do sprawdzenia. </param>
		private void SetRadioButtonCheck(Layout layout, string text)
		{
			foreach (var children in layout.Children)
			{
				try
				{
					// The cast throws for any child that isn't a RadioButton; the empty catch
					// skips such children so the rest of the list is still checked.
					var radioButton = (RadioButton)children;
					// Matching is by the button's visible Content text, so renaming a RadioButton
					// in XAML stops old entries from pre-selecting it.
					if (radioButton.Content.Equals(text))
					{
						radioButton.IsChecked = true;
					}
				}
				// Błąd może wystąpić przy próbie rzutowania nie na RadioButton, ale na to isc nie ma wpływu.
				catch { }
			}
		}

		private void SetButtonClickHandlers()
		{
			EmotionDiaryButton.Clicked += async (sender, args) => await Navigation.PopAsync(); // Powrót
			SaveButton.Clicked += async (sender, args) => await SaveEntryAsync(sender, args);  // Zapis
		}

		/// <summary>
		/// Ustawienie nagłówka formualrza.
		/// </summary>
		/// <param name="isEditing">Czy edytuje wpis. </param>
		private void SetHeader(bool isEditing)
		{
			// Picks the banner by isEditing alone, independent of whether an element was passed.
			var source = isEditing ? ReturnPath("EDYTUJWPISbanner") : ReturnPath("NOWYWPISbanner");
			HeaderImage.Source = ImageSource.FromResource(source);
		}

		/// <summary>
		/// Tworzenie nazwy pliku z grafiką.
		/// </summary>
		/// <param name="fileName">Nazwa pliku. </param>
		private string ReturnPath(string fileName)
		{
			// Embedded resource name, e.g. "EDYTUJWPISbanner" becomes
			// "MelbeRel.Images.MyZone.EDYTUJWPISbanner.png".
			return "MelbeRel.Images.MyZone." + fileName + ".png";
		}

		/// <summary>
		/// Tworzenie i zapisywanie nowego wpisu do ćwiczenia przygotowania coming-outu lub edycja istniejącego.
		/// </summary>
		private async Task SaveEntryAsync(object sender, EventArgs args)
		{
			// Odświeżenie danych. An edited entry keeps its Id, so a failed save leaves it naming its
			// file and a good one overwrites it; a new entry gets a fresh Guid.
			Data.Id = EditDataId ?? Guid.NewGuid().ToString();
			Data.PersonToTell = PersonToTell.Text;
			Data.IsReady = ReadyForStep.CurrentAnswer;
			Data.HasComfort = ComfortMyWay.CurrentAnswer;
			Data.IsSafe = IsSafe.CurrentAnswer;
			Data.WhatToSay = WhatToSay.Text;
			Data.HasGoodPlace = GoodPlace.CurrentAnswer;
			Data.HasGoodPlaceDescription = GoodPlaceDescription.Text;
			Data.RequestDescription = RequestDescription.Text;
			Data.WhatKindOfHelp = WhatHelp.Text;
			Data.SurprisingReaction = SurprisingReaction.Text;
			Data.NoReaction = NoReaction.Text;
			Data.BadReaction = BadReaction.Text;

			// Walidacja danych formualrza.
			string validationResult = ViewModel.ValidateComingOutElement(Data);
			// On failure the page stays open and nothing is saved; the label shows the validator's
			// message instead of its default text.
			if (validationResult != null)
			{
				ErrorLabel.IsVisible = true;
				ErrorLabel.Text = validationResult;
				return;
			}

			await ViewModel.CreateComingOutInputAsync(Data);
			await Navigation.PopAsync();
		}

		/// <summary>
		/// Obsługa zaznaczonych radiobuttonów, poprzez zapisywanie ich do Data.
		/// </summary>
		/// <param name="sender"> Zaznoczony przycisk.</param>
		private void RadioButtonCheck(object sender, CheckedChangedEventArgs e)
		{
			// Bound in XAML only to RadioButtons, so the cast holds; this handler is the only
			// place radio answers reach Data.
			var radioButton = (RadioButton)sender;
			var type = radioButton.GroupName;
			// Keys must equal the RadioButtonGroup.GroupName values in XAML; an unmatched group is
			// silently ignored.
			switch (type)
			{
				case "AdditionalQuestions":
					// Fires for both check and uncheck, but the newly checked button's event keeps
					// the last write only if it comes after the uncheck of the previous one.
					Data.AdditionalQuestions = radioButton.Content.ToString();
					break;

				case "Reaction":
					Data.DoesKnow = radioButton.Content.ToString();
					break;

				case "Request":
					Data.Request = radioButton.Content.ToString();
					break;

				case "SayingWay":
					Data.HowToDoIt = radioButton.Content.ToString();
					break;

				case "TimeForThinking":
					Data.TimeForThinking = radioButton.Content.ToString();
					break;
			}
		}
	}
}
