using System;
using System.Linq;
using Xamarin.Forms;

namespace MelbeRel.Views._CustomViews.Chapters
{
	public class ChapterSpan : Span
	{
		public Page PageToGo
		{
			get { return (Page)GetValue(PageProperty); }
			set { SetValue(PageProperty, value); }
		}

		public static readonly BindableProperty PageProperty =
			BindableProperty.Create(
				propertyName: "PageToGo",
				returnType: typeof(Page),
				declaringType: typeof(ChapterSpan),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay);

		public ChapterSpan()
		{
			FontFamily = "RobotoMedium";
			// Read once at construction, so an application with a ColorBlue resource must exist
			// before any span is created.
			TextColor = (Color)Application.Current.Resources["ColorBlue"];
			GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					GoToPage();
				})
			});
		}

		private async void GoToPage()
		{
			// Pushes onto the last page of the main page's stack, so the new page opens above
			// whatever is showing; PageToGo should be set before the tap. A second quick tap,
			// while PageToGo is still on the stack, pushes nothing.
			if (!Application.Current.MainPage.Navigation.NavigationStack.Contains(PageToGo))
				await Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault().Navigation.PushAsync(PageToGo);
		}
	}
}
