/*
 * Stores notes as encrypted JSON, one <Id>.txt per note, in a Notes folder under local application
 * data. GetNotesAsync creates the folder if it is missing and returns all notes.
 * CreateNoteInputAsync and DeleteNote find files by Id and rely on the folder already existing.
 * Validation reports only the first failing rule.
 */
using Newtonsoft.Json;
using MelbeRel.Classes;
using MelbeRel.Models;
using MelbeRel.Models.Validators;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace MelbeRel.ViewModels
{
    public class NotesViewModel
    {
        public async Task<List<NoteInput>> GetNotesAsync()
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string folderPath = Path.Combine(docs, "Notes");

            if (!Directory.Exists(folderPath))
            {
                _ = Directory.CreateDirectory(folderPath);
            }

            var files = Directory.GetFiles(folderPath);

            List<NoteInput> notesInputs = new List<NoteInput>();
            foreach (var file in files)
            {
                var json = await ResourceTextFileReader.ReadFromFile(Path.Combine(folderPath, file));
                var input = JsonConvert.DeserializeObject<NoteInput>(await EncryptionManager.DecryptAsync(json));
                notesInputs.Add(input);
            }
            // Ordered by Title descending with the default string comparer, so titles B, C, A come
            // back as C, B, A.
            return notesInputs.OrderByDescending(x => x.Title).ToList();
        }
        public string ValidateNoteInput(NoteInput note)
        {
            var validator = new NoteInputValidator();
            var result = validator.Validate(note);

            return result.IsValid ? null : result.Errors[0].ErrorMessage;
        }

        public void DeleteNote(NoteInput data)
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var path = Path.Combine(Path.Combine(docs, "Notes"), data.Id + ".txt");
            // File.Delete does nothing when the file is absent, but throws if the Notes folder
            // itself is missing.
            File.Delete(path);
        }

        public async Task CreateNoteInputAsync(NoteInput note)
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var dataPath = Path.Combine(docs, "Notes");
            dataPath = Path.Combine(dataPath, note.Id + ".txt");

            File.WriteAllText(dataPath, await EncryptionManager.EncryptAsync(JsonConvert.SerializeObject(note)));
        }
    }
}
