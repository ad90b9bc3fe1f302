/*
 * Requires Event, EmotionDescription and ThoughtsDescription to hold text other than whitespace.
 */
using FluentValidation;

namespace MelbeRel.Models.Validators
{
    class DiaryInputValidator : AbstractValidator<DiaryInput>
    {
        public DiaryInputValidator()
        {
            // Declared first: when Event and a later field are both empty, callers that show only
            // the first error show this message.
            RuleFor(u => u.Event)
                .NotEmpty()
                .WithMessage("Opis wydarzenia jest wymagany");

            RuleFor(u => u.EmotionDescription)
                .NotEmpty()
                .WithMessage("Opis emocji jest wymagany");

            RuleFor(u => u.ThoughtsDescription)
                .NotEmpty()
                .WithMessage("Opis myśli jest wymagany");

        }
    }
}
