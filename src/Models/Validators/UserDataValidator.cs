/*
 * Declares FluentValidation rules for the password, repeated password, question and answer fields
 * of UserData, each failed check adding its Polish message.
 */
using FluentValidation;

namespace MelbeRel.Models.Validators
{
    public class UserDataValidator : AbstractValidator<UserData>
    {
        public UserDataValidator()
        {
            // Matches searches anywhere in the string, so a password needs one digit and one Latin
            // letter somewhere: "abcd1" passes, while "abcdef" fails the digit check. Both pattern
            // checks share one message.
            RuleFor(u => u.Password)
                .NotEmpty()
                    .WithMessage("Hasło jest wymagane")
                .MinimumLength(5)
                    .WithMessage("Hasło powinno mieć minimum 5 znaków")
                .MaximumLength(20)
                    .WithMessage("Hasło może mieć maksimum 20 znaków")
                .Matches("[0-9]+")
                    .WithMessage("Hasło powinno zawierać litery i cyfry")
                .Matches("[a-zA-Z]+")
                    .WithMessage("Hasło powinno zawierać litery i cyfry");
            // Compares against Password on the same object, so a mismatch is reported even when
            // Password itself is valid.
            RuleFor(u => u.RePassword)
                .NotEmpty()
                    .WithMessage("Ponowne wpisanie hasła jest wymagane")
                .Equal(u => u.Password)
                    .WithMessage("Hasła nie są takie same");
            RuleFor(u => u.Question)
                .NotEmpty()
                    .WithMessage("Pytanie jest wymagane")
                .MaximumLength(100)
                    .WithMessage("Pytanie może mieć maksimum 100 znaków");
            // The answer is capped at 20 characters, while the question allows 100.
            RuleFor(u => u.Answer)
                .NotEmpty()
                    .WithMessage("Odpowiedź jest wymagana")
                .MaximumLength(20)
                    .WithMessage("Odpowiedź może mieć maksimum 20 znaków");
        }
    }
}
