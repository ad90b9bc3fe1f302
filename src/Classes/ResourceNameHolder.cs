/*
 * Maps a ChapterColorEnum value to the key of a colour resource. Red, Purple and Yellow get their
 * own keys, while Green and any other value fall back to ColorGreen.
 */
using MelbeRel.Enums;

namespace MelbeRel.Classes
{
    public class ResourceNameHolder
    {
        public const string ColorRed = "ColorRed";
        public const string ColorPurple = "ColorPurple";
        public const string ColorYellow = "ColorYellow";
        public const string ColorGreen = "ColorGreen";
        /// <summary>
        /// GetColorResourceName never returns this key, and its string, "ColorGrayLight", differs
        /// from the constant's name.
        /// </summary>
        public const string ColorLightGray = "ColorGrayLight";

        public static string GetColorResourceName(ChapterColorEnum color)
        {
            switch (color)
            {
                case ChapterColorEnum.Red:
                    return ColorRed;
                case ChapterColorEnum.Purple:
                    return ColorPurple;
                case ChapterColorEnum.Yellow:
                    return ColorYellow;
                default:
                    return ColorGreen;
            }
        }
    }
}
