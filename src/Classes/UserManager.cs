/*
 * Keeps PIN login state in Xamarin.Essentials SecureStorage under the USER_PIN, USER_QUESTION and
 * USER_ANSWER keys, plus the static IsUserLoggedIn flag. Register and a matching Login both call
 * SetLoginOn, which cancels any earlier timer and starts SetTimer; SetTimer clears the flag after
 * timerMinutes minutes unless its token is cancelled. Logout cancels the token and clears the flag
 * at once. Most methods catch SecureStorage exceptions, write the message to Console.Error and
 * return a fallback instead of throwing.
 */
using MelbeRel.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace MelbeRel.Classes
{
	public class UserManager
	{
		public static bool IsUserLoggedIn { get; set; } = false;
		public static int timerMinutes = 10;
		public static Task timerTask { get; set; }

		public static CancellationTokenSource tokenSource { get; set; }

		/// <summary>
		/// Returns false only when the stored PIN is null; an exception from SecureStorage falls
		/// through to true.
		/// </summary>
		public async static Task<bool> CheckIfPinExists()
		{
			try
			{
				var pin = await SecureStorage.GetAsync(StorageKeysEnum.USER_PIN.ToString());
				if (pin == null)
				{
					return false;
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
			}
			return true;
		}

		public async static Task Register(string PIN, string question, string answer)
		{
			try
			{
				await SecureStorage.SetAsync(StorageKeysEnum.USER_PIN.ToString(), PIN);
				await SecureStorage.SetAsync(StorageKeysEnum.USER_QUESTION.ToString(), question);
				await SecureStorage.SetAsync(StorageKeysEnum.USER_ANSWER.ToString(), answer);
				SetLoginOn();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
			}
		}

		public async static Task<string> GetQuestion()
		{
			string question;
			try
			{
				question = await SecureStorage.GetAsync(StorageKeysEnum.USER_QUESTION.ToString());
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
				question = string.Empty;
			}
			return question;
		}

		public async static Task<bool> Login(string enteredPIN)
		{
			bool result;
			try
			{
				var realPIN = await SecureStorage.GetAsync(StorageKeysEnum.USER_PIN.ToString());

				// The comparison is exact and case-sensitive; if no PIN is stored, realPIN is
				// null, the call throws, and the catch returns false.
				result = realPIN.Equals(enteredPIN);
				if (result)
					SetLoginOn();

			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
				result = false;
			}
			return result;
		}

		public static void Logout()
		{
			// tokenSource stays null until SetLoginOn has run, so this needs a prior Register or
			// Login.
			tokenSource.Cancel();
			IsUserLoggedIn = false;
		}

		public async static Task<bool> CheckAnswer(string answer)
		{
			bool result;
			try
			{
				var realAnswer = await SecureStorage.GetAsync(StorageKeysEnum.USER_ANSWER.ToString());
				// Both sides are lowercased, so "Blue" matches a stored "blue".
				realAnswer = realAnswer.ToLower();
				answer = answer.ToLower();
				result = answer.Equals(realAnswer);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
				result = false;
			}
			return result;
		}

		public static void ResetPassword()
		{
			try
			{
				RemoveFromStorage(StorageKeysEnum.USER_PIN);
				RemoveFromStorage(StorageKeysEnum.USER_QUESTION);
				RemoveFromStorage(StorageKeysEnum.USER_ANSWER);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
			}
		}

		public static void RemoveAllData()
		{
			RemoveFromStorage(StorageKeysEnum.USER_PIN);
			RemoveFromStorage(StorageKeysEnum.USER_QUESTION);
			RemoveFromStorage(StorageKeysEnum.USER_ANSWER);
			RemoveElements(nameof(PathNamesEnum.EmotionDiary));
			RemoveElements(nameof(PathNamesEnum.Notes));
			RemoveElements(nameof(PathNamesEnum.SavedBookmarks));
			// The couple exercise keeps its result file in its own folder, so it is removed with it.
			RemoveElements(nameof(PathNamesEnum.CoupleExcercise));
			RemoveElements(nameof(PathNamesEnum.ComingOutExcercise));
		}

		private static void RemoveFromStorage(StorageKeysEnum key)
		{
			try
			{
				SecureStorage.Remove(key.ToString());
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
			}
		}

		private static void RemoveElements(string pathName)
		{
			var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), pathName);
			if (Directory.Exists(path))
			{
				foreach (var filepath in Directory.GetFiles(path))
				{
					// GetFiles returns full paths, and Path.Combine returns a rooted second
					// argument unchanged; subfolders are not touched.
					File.Delete(Path.Combine(path, filepath));
				}
			}
		}

		private static void SetLoginOn()
		{
			// The old token is cancelled first so an earlier timer cannot clear the flag during
			// the new session.
			tokenSource?.Cancel();
			tokenSource = new CancellationTokenSource();
			CancellationToken ct = tokenSource.Token;
			IsUserLoggedIn = true;
			if (timerTask != null && timerTask.IsCompleted)
				timerTask.Dispose();
			// With timerMinutes 10 this is 600 one-second steps.
			timerTask = SetTimer(60 * timerMinutes, ct);
		}

		private async static Task SetTimer(float afterSeconds, CancellationToken token)
		{
			// The token is checked after each one-second delay, so a cancel takes effect within
			// about a second and leaves the flag unchanged.
			for (int i = 0; i < afterSeconds; i++)
			{
				await Task.Delay(TimeSpan.FromSeconds(1));
				if (token.IsCancellationRequested)
					return;
			}

			IsUserLoggedIn = false;
		}
	}
}
