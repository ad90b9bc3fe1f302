/*
 * Shows one couple-exercise entry with three heart image buttons that work as a single emotion
 * choice. The constructor fills the labels from the element and starts at neutral. Each tap stores
 * the chosen emotion, then redraws all three buttons so only the selected one shows its active
 * image.
 */
using MelbeRel.Enums;
using MelbeRel.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views._CustomViews.MyZone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoupleExcerciseTestElement : ContentView
    {
        public EmotionEnum currentEmotion;
        public CoupleExcerciseElement Data { set; get; }

        public CoupleExcerciseTestElement(CoupleExcerciseElement element)
        {
            Data = element;
            InitializeComponent();
            currentEmotion = EmotionEnum.NEUTRAL;
            TextLabel.Text = element.Text;

            SetWhoLabel();
        }

        void SetWhoLabel()
        {
            // Any Type other than ME gets the second label.
            WhoLabel.Text = Data.Type == CoupleExcerciseEnum.ME ? "Mój wpis" : "Twój wpis";
        }

        void ButtonClick(object sender, EventArgs e)
        {
            var item = (ImageButton)sender;

            // Buttons are matched by reference; a sender matching none keeps the emotion but still
            // redraws.
            if (item == NEGATIVE) currentEmotion = EmotionEnum.NEGATIVE;
            else if (item == POSITIVE) currentEmotion = EmotionEnum.POSITIVE;
            else if (item == NEUTRAL) currentEmotion = EmotionEnum.NEUTRAL;

            SetImages();
        }

        void SetImages()
        {
            NEGATIVE.Source = GetEmotionImageSource(EmotionEnum.NEGATIVE);
            POSITIVE.Source = GetEmotionImageSource(EmotionEnum.POSITIVE);
            NEUTRAL.Source = GetEmotionImageSource(EmotionEnum.NEUTRAL);
        }

        ImageSource GetEmotionImageSource(EmotionEnum emotion)
        {
            return ImageSource.FromResource(GetPath(emotion));
        }

        string GetPath(EmotionEnum buttonEmotion)
        {
            var text = buttonEmotion.ToString();
            // For example, POSITIVE while POSITIVE is current gives "POSITIVE_ACTIVE", so
            // ReturnPath yields MelbeRel.Images.MyZone.HEART_POSITIVE_ACTIVE.png.
            text += buttonEmotion == currentEmotion ? "_ACTIVE" : "_INACTIVE";
            return ReturnPath(text);
        }

        string ReturnPath(string fileName)
        {
            return "MelbeRel.Images.MyZone.HEART_" + fileName + ".png";
        }
    }
}
