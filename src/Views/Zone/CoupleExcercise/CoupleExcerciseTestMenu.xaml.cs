/*
 * Menu page with three entries, rebuilt each time the page appears so their enabled state follows
 * the view model's current checks. The expectations entry is always enabled. The test entry is
 * enabled only when elements exist, and the results entry only when a last result exists.
 */
using System;
using MelbeRel.Classes;
using MelbeRel.ViewModels;
using MelbeRel.Views.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.Zone.CoupleExcercise
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CoupleExcerciseTestMenu : ContentPage
	{
		public CoupleExcerciseViewModel ViewModel { get; set; }

		public CoupleExcerciseTestMenu()
		{
			ViewModel = new CoupleExcerciseViewModel();

			InitializeComponent();
			SetButtonClickHandlers();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			SetData();
		}

		private void SetButtonClickHandlers()
		{
			// Attached once in the constructor, so repeated appearances do not add duplicate
			// handlers.
			MyZoneButton.Clicked += async (sender, args) =>
			                        {
				                        await Navigation.PopAsync();
			                        };
		}

		private void SetData()
		{
			// Without clearing, each OnAppearing would append another three entries.
			ElementsStackLayout.Children.Clear();

			bool elementsFilled = ViewModel.CheckIfElementsExist();
			bool lastResult = ViewModel.CheckIfLastResultExists();

			// New target pages are created on every rebuild.
			CreateListElement(new CoupleExcerciseExpectations(), "Nasze oczekiwania i ograniczenia", true);
			CreateListElement(new CoupleExcerciseTest(), "Zgodności i rozbieżności", elementsFilled);
			CreateListElement(new CoupleExcerciseResults(), "Zobacz wyniki poprzedniego ćwiczenia", lastResult);
		}


		private void CreateListElement(Page pageToGo, string text, bool makeEnabled)
		{
			var element = new MyZoneMainListElement(pageToGo, text);
			element.SetEnabled(makeEnabled);
			ElementsStackLayout.Children.Add(element);
		}
	}
}
