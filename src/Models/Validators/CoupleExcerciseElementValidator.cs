/*
 * Rejects a couple exercise element whose Text is null, empty or whitespace-only, giving one
 * message.
 */
using FluentValidation;

namespace MelbeRel.Models.Validators
{
    class CoupleExcerciseElementValidator : AbstractValidator<CoupleExcerciseElement>
    {
        public CoupleExcerciseElementValidator()
        {
            RuleFor(u => u.Text)
                .NotEmpty()
                .WithMessage("Pole tekstowe nie może być puste");

        }
    }
}
