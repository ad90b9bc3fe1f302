/*
 * Code-behind for a page whose menu button pops the navigation stack back to its root page.
 */
using MelbeRel.Views.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutApp : ContentPage
	{
		public AboutApp()
		{
			InitializeComponent();
			// Runs after InitializeComponent, which creates MenuButton; subscribing earlier would
			// hit a null field.
			SetButtonClickHandlers();
		}

		private void SetButtonClickHandlers()
		{
			MenuButton.Clicked += async (sender, args) =>
			{
				await Navigation.PopToRootAsync();
			};
		}
	}
}
