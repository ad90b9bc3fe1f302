/*
 * Builds one entry of a chapter table from a text and an optional link. Without a link, the text
 * fills PointText. With a link, it is added to Formatted as a HyperlinkSpan and PointImage is
 * hidden.
 */
using MelbeRel.Classes;
using MelbeRel.Views._CustomViews.Chapters;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChapterTablePoint : ContentView
    {
        public ChapterTablePoint(string text, string link)
        {
            InitializeComponent();
            // A null, empty or whitespace-only link counts as no link.
            if (string.IsNullOrWhiteSpace(link))
            {
                SetData(text);
            }
            else
            {
                SetLink(text, link);
                PointImage.IsVisible = false;
            }
        }

        private void SetLink(string text, string link)
        {
            var linkParsed = new Uri(link);
            Formatted.Spans.Add(new HyperlinkSpan { Text = " " + text + " ", Url = linkParsed });
        }

        private void SetData(string text)
        {
            PointText.Text = text;
        }
    }
}
