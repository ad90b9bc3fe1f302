/*
 * Tracks which of three emotion image buttons is selected and redraws all three so only the
 * selected one shows its active image. A tap or a SetEmotion call updates currentEmotion, then
 * SetImages builds each button's embedded-resource path from the enum name plus an _ACTIVE or
 * _INACTIVE suffix.
 */
using MelbeRel.Enums;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views._CustomViews.MyZone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmotionButtons : ContentView
    {
        /// <summary>
        /// Setting this field directly does not refresh the images until SetImages runs through a
        /// tap or SetEmotion.
        /// </summary>
        public EmotionEnum currentEmotion;

        public EmotionButtons()
        {
            InitializeComponent();
            // SetImages is not called here, so the constructor assigns no image sources.
            currentEmotion = EmotionEnum.NEUTRAL;
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            var button = (ImageButton)sender;
            if(button == NEGATIVE)
            {
                currentEmotion = EmotionEnum.NEGATIVE;
            }
            else if(button == POSITIVE)
            {
                currentEmotion = EmotionEnum.POSITIVE;
            }
            else if(button == NEUTRAL)
            {
                currentEmotion = EmotionEnum.NEUTRAL;
            }
            // Runs even if the sender matched no button, redrawing with the unchanged emotion.
            SetImages();
        }

        private void SetImages()
        {
            NEGATIVE.Source = GetEmotionImageSource(EmotionEnum.NEGATIVE);
            POSITIVE.Source = GetEmotionImageSource(EmotionEnum.POSITIVE);
            NEUTRAL.Source = GetEmotionImageSource(EmotionEnum.NEUTRAL);
        }

        private ImageSource GetEmotionImageSource(EmotionEnum emotion)
        {
            return ImageSource.FromResource(GetPath(emotion));
        }

        private string GetPath(EmotionEnum buttonEmotion)
        {
            string fileName = buttonEmotion.ToString();
            // With currentEmotion POSITIVE, POSITIVE yields "POSITIVE_ACTIVE" and NEGATIVE yields
            // "NEGATIVE_INACTIVE".
            if(buttonEmotion == currentEmotion)
            {
                fileName += "_ACTIVE";
            }
            else
            {
                fileName += "_INACTIVE";
            }
            return ReturnPath(fileName);
        }

        private string ReturnPath(string fileName)
        {
            // Each emotion therefore needs both an _ACTIVE and an _INACTIVE embedded image under
            // this prefix.
            return "MelbeRel.Images.MyZone.EMOTION_" + fileName + ".png";
        }

        public void SetEmotion(EmotionEnum emotion)
        {
            currentEmotion = emotion;
            SetImages();
        }
    }
}
