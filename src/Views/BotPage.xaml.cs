/*
 * Builds a topic list page: each time it appears, it clears its stack layout, adds a heading
 * label, then lets ResourceTextFileReader feed topics to AddTopic, which resolves each topic's
 * target page through ChapterInfoHolder and appends a link element. The menu button is wired once
 * and returns to the previous page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelbeRel.Classes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BotPage : ContentPage
    {
        /// <summary>
        /// Guards against subscribing MenuButton.Clicked on every appearance, which would stack
        /// handlers and pop several pages per click.
        /// </summary>
        private bool buttonClickHandlersSet;

        public BotPage()
        {
            InitializeComponent();
        }
        
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited first, so the menu button is wired only after the first topic load finishes.
            await SetData();
            SetButtonClickHandlers();
        }

        private void SetButtonClickHandlers()
        {
            if (buttonClickHandlersSet)
                return;
            buttonClickHandlersSet = true;

            MenuButton.Clicked += async (sender, args) =>
            {
                await Navigation.PopAsync();
            };
        }
        
        private async Task SetData()
        {
            // Clearing first keeps reappearances from duplicating the list.
            ElementsStackLayout.Children.Clear();

            var resourceTextFileReader = new ResourceTextFileReader();
            AddLabel("Znajdź interesujące Cię hasło:");
            
            // Each topic the reader reports is appended below the heading through this callback.
            await resourceTextFileReader.ReadBotTopics(AddTopic);

        }
        
        private void AddElementToChildView(IList<View> source, string text, Page pageToGo = null)
        {
            source.Add(new CustomViews.MyZoneMainListElement(pageToGo, text));
        }

        private async Task AddTopic(string topicName, string chapterCode, string positionNumber)
        {   
            // The element is added only after its target page is resolved.
            Page chapterPageLinkElement = await ChapterInfoHolder.GetChapterPageLink(chapterCode, positionNumber);
            
            AddElementToChildView(ElementsStackLayout.Children, topicName, chapterPageLinkElement);
        }
        
        private void AddLabel(string text)
        {
            IList<View> source = ElementsStackLayout.Children;
            var label = new Label()
            {
                Text = text,
                FontFamily = "RobotoMedium",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(20, 20)
            };
            source.Add(label);
        }

    }
}
