/*
 * Registration form data; RegisterUserAsync forwards Password, Question and Answer, but not
 * RePassword.
 */
using MelbeRel.Classes;

namespace MelbeRel.Models
{
    public class UserData
    {
        public string Password { get; set; }
        public string RePassword { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }

    }
}
