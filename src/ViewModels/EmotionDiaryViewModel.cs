/*
 * Stores emotion diary entries as encrypted JSON files, one <Id>.txt per entry, in an EmotionDiary
 * folder under local application data. GetDiaryInputsAsync creates the folder if needed, loads
 * each file and sorts the entries newest first. The emotion overload filters that sorted list.
 * Create, retake and delete find a file by the entry's Id and do not create the folder, so they
 * rely on an earlier load.
 */
using Newtonsoft.Json;
using MelbeRel.Classes;
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.Models.Validators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;

namespace MelbeRel.ViewModels
{
    public class EmotionDiaryViewModel
    {
        public async Task<List<DiaryInput>> GetDiaryInputsAsync()
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string folderPath = Path.Combine(docs, "EmotionDiary");

            if (!Directory.Exists(folderPath))
            {
                _ = Directory.CreateDirectory(folderPath);
            }

            var files = Directory.GetFiles(folderPath);

            List<DiaryInput> diaryInputs = new List<DiaryInput>();
            foreach (var file in files)
            {
                var json = await ResourceTextFileReader.ReadFromFile(Path.Combine(folderPath, file));
                var input = JsonConvert.DeserializeObject<DiaryInput>(await EncryptionManager.DecryptAsync(json));
                diaryInputs.Add(input);
            }
            // Sorted by Date descending: entries dated the 5th, 1st and 3rd come back as 5th, 3rd,
            // 1st.
            return diaryInputs.OrderByDescending(x => x.Date).ToList();
        }

        public async Task<DiaryInput> RetakeDiaryDataAsync(DiaryInput data)
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var json = await ResourceTextFileReader.ReadFromFile(Path.Combine(Path.Combine(docs, "EmotionDiary"), data.Id + ".txt"));
            return JsonConvert.DeserializeObject<DiaryInput>(await EncryptionManager.DecryptAsync(json));
        }

        public void DeleteDiaryInput(DiaryInput data)
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var path = Path.Combine(Path.Combine(docs, "EmotionDiary"), data.Id + ".txt");
            File.Delete(path);
        }

        public string ValidateDiaryInput(DiaryInput diary)
        {
            var validator = new DiaryInputValidator();
            var result = validator.Validate(diary);

            // Null means valid; otherwise only the first failing rule's message is returned.
            return result.IsValid ? null :  result.Errors[0].ErrorMessage;
        }

        public async Task CreateDiaryInputAsync(DiaryInput diary)
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var dataPath = Path.Combine(docs, "EmotionDiary");
            dataPath = Path.Combine(dataPath, diary.Id + ".txt");

            // A file with the same Id is overwritten, so saving an edited entry replaces the
            // stored one.
            File.WriteAllText(dataPath, await EncryptionManager.EncryptAsync(JsonConvert.SerializeObject(diary)));
        }

        public async Task<List<DiaryInput>> GetDiaryInputsAsync(EmotionEnum emotion)
        {
            var diaryInputs = await GetDiaryInputsAsync();

            // An entry matches when either its Emotion or its Thoughts equals the value, and Where
            // keeps the newest-first order. Example: an entry with Emotion POSITIVE and Thoughts
            // NEGATIVE is returned for both POSITIVE and NEGATIVE.
            return diaryInputs.Where(x => x.Emotion == emotion || x.Thoughts == emotion).ToList();
        }
    }
}
