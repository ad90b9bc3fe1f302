/*
 * One text entry in the couple exercise, tagged with a CoupleExcerciseEnum type.
 */
using MelbeRel.Enums;
using System;

namespace MelbeRel.Models
{
    public class CoupleExcerciseElement
    {
        public string Id { get; set; }
        public CoupleExcerciseEnum Type { get; set; }
        public string Text { get; set; }
    }
}
