/*
 * A note with an id, a title and a description, all held as text.
 */
namespace MelbeRel.Models
{
    public class NoteInput
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
