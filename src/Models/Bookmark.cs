/*
 * Stores a bookmark's id, title, integer position and its chapter.
 */
namespace MelbeRel.Models
{
    public class Bookmark
    {
        public string Id { get; set; }
        public Chapter ChapterData { get; set; }
        public string Title { get; set; }
        public int Position { get; set; }
    }
}
