/*
 * Answers for one coming-out exercise entry, held as text fields and yes/no flags.
 * ComingOutExcerciseViewModel saves it as JSON and reloads it. Only PersonToTell is checked as
 * required.
 */
namespace MelbeRel.Models
{
    public class ComingOutExcerciseElement
    {
        /// <summary>
        /// Id forms the file name &lt;Id&gt;.txt, so two entries with the same Id overwrite each
        /// other on save.
        /// </summary>
        public string Id { get; set; }
        public string PersonToTell { get; set; }
        public bool IsReady { get; set; }
        public bool HasComfort { get; set; }
        public bool IsSafe { get; set; }
        public string WhatToSay { get; set; }
        public string HowToDoIt { get; set; }
        public bool HasGoodPlace { get; set; }
        public string HasGoodPlaceDescription { get; set; }
        public string DoesKnow { get; set; }
        public string TimeForThinking { get; set; }
        public string Request { get; set; } 
        public string RequestDescription { get; set; }
        public string AdditionalQuestions { get; set; }
        public string WhatKindOfHelp { get; set; }

        public string SurprisingReaction { get; set; }
        public string NoReaction { get; set; }
        public string BadReaction { get; set; }
    }
}
