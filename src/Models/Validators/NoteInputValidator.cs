/*
 * Requires a non-blank Title and a non-blank Description.
 */
using FluentValidation;

namespace MelbeRel.Models.Validators
{
    class NoteInputValidator : AbstractValidator<NoteInput>
    {
        public NoteInputValidator()
        {
            // Title is checked first, so its message is the one shown when both fields are empty.
            RuleFor(u => u.Title)
                .NotEmpty()
                .WithMessage("Tytuł jest wymagany");

            RuleFor(u => u.Description)
                .NotEmpty()
                .WithMessage("Notatka jest wymagana");

        }
    }
}
