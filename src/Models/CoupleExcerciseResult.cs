/*
 * Stored couple exercise result: the elements grouped into lists keyed by emotion.
 */
using MelbeRel.Enums;
using MelbeRel.Views._CustomViews.MyZone;
using System.Collections.Generic;

namespace MelbeRel.Models
{
    public class CoupleExcerciseResult
    {
        public Dictionary<EmotionEnum, ICollection<CoupleExcerciseElement>> AnswerElements { get; set; }
    }

}
