/*
 * Styles a text span as a blue link and, when tapped, opens its Url in the system's preferred
 * browser.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MelbeRel.Views._CustomViews.Chapters
{
	public class HyperlinkSpan : Span
	{
		public Uri Url
		{
			get { return (Uri)GetValue(UrlProperty); }
			set { SetValue(UrlProperty, value); }
		}

		public static readonly BindableProperty UrlProperty =
			BindableProperty.Create(
				propertyName: "Url",
				returnType: typeof(Uri),
				declaringType: typeof(HyperlinkSpan),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay);

		public HyperlinkSpan()
		{
			FontFamily = "RobotoMedium";
			TextColor = (Color)Application.Current.Resources["ColorBlue"];
			GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(async () =>
				{
					// Url is read on each tap, not in the constructor, so a value set or bound
					// later is used.
					await Browser.OpenAsync(Url, BrowserLaunchMode.SystemPreferred);
				})
			});
		}
	}
}
