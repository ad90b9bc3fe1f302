/*
 * Chapter data: a display name and number, plus enum values for its name and color.
 */
using MelbeRel.Enums;

namespace MelbeRel.Models
{
    public class Chapter
    {
        public string Name { get; set; }
        public int ChapterNumber { get; set; }
        public ChapterNamesEnum ChapterName { get; set; }
        public ChapterColorEnum Color { get; set; }
    }
}
