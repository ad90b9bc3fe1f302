/*
 * One diary entry: an event with its date, an emotion and a thought, each described in text.
 */
using MelbeRel.Enums;
using System;

namespace MelbeRel.Models
{
    public class DiaryInput
    {
        public string Id { get; set; }
        public string Event { get; set; }
        /// <summary>
        /// Date sets the newest-first order of the list.
        /// </summary>
        public DateTime Date { get; set; }

        public string EmotionDescription { get; set; }
        public EmotionEnum Emotion { get; set; }

        public string ThoughtsDescription { get; set; }
        public EmotionEnum Thoughts { get; set; }

        public string Notes { get; set; }
    }
}
