/*
 * A main chapter that holds introduction texts and a list of sub-chapters.
 */
using MelbeRel.Enums;
using System.Collections.Generic;

namespace MelbeRel.Models
{
    public class MainChapter
    {
        public ChapterNamesEnum ChapterName { get; }
        public List<string> IntroductionTexts { get; set; }
        public List<Chapter> Chapters { get; set; }

        /// <summary>
        /// Chapters starts as an empty list so AddChapter can append at once; IntroductionTexts
        /// stays null until it is set.
        /// </summary>
        public MainChapter() : base()
        {
            Chapters = new List<Chapter>();
        }

        public void AddChapter(Chapter newChapter)
        {
            Chapters.Add(newChapter);
        }
    }
}
