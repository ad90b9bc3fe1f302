/*
 * Requires PersonToTell to hold text; null, empty or whitespace-only input fails with one fixed
 * message.
 */
using FluentValidation;

namespace MelbeRel.Models.Validators
{
    class ComingOutExcerciseElementValidator : AbstractValidator<ComingOutExcerciseElement>
    {
        public ComingOutExcerciseElementValidator()
        {
            RuleFor(u => u.PersonToTell)
                .NotEmpty()
                .WithMessage("Uzupełnij pierwsze pole");

        }
    }
}
