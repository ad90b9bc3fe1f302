/*
 * Static helpers that check user input and pass it to UserManager for registration, login, answer
 * checking and password reset; the class keeps no state.
 */
using MelbeRel.Classes;
using MelbeRel.Models;
using MelbeRel.Models.Validators;
using System;
using System.Threading.Tasks;

namespace MelbeRel.ViewModels
{
    public class UserViewModel
    {
        public static string ValidateRegistration(UserData newUser)
        {
            var validator = new UserDataValidator();
            var result = validator.Validate(newUser);
            return result.IsValid ? null : result.Errors[0].ErrorMessage;
        }

        public async static Task RegisterUserAsync(UserData newUser)
        {
            await UserManager.Register(newUser.Password, newUser.Question, newUser.Answer);
        }

        public async static Task<bool> LoginUserAsync(string password)
        {
            bool isEmptyField = password == null || password == "";
            // UserManager.Login is awaited before the empty check applies, so it runs even for
            // null or empty input; such input still yields false.
            return await UserManager.Login(password) && !isEmptyField;
        }

        public async static Task<bool> ValidateAnswerAsync(string answer)
        {
            bool isEmptyField = answer == null || answer == string.Empty;
            
            // Uses the same pattern as login: UserManager checks the answer even when it is empty,
            // and an empty answer forces false.
            bool isAnswerCorrect = await UserManager.CheckAnswer(answer);

            return !isEmptyField && isAnswerCorrect;
        }

        public static void HandleResetPassword()
        {
            // ResetPassword runs first, then RemoveAllData.
            UserManager.ResetPassword();
            UserManager.RemoveAllData();
        }

    }
}
