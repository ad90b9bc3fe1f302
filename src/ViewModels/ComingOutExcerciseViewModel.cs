/*
 * Stores coming-out exercise entries as one file per entry, <Id>.txt, in a ComingOutExcercise
 * folder under local application data. Saving serializes the element to JSON and passes it through
 * EncryptionManager.EncryptAsync before writing. Loading reads the file text, passes it through
 * EncryptionManager.DecryptAsync and deserializes it. Within this class only
 * GetComingOutExcerciseInputsAsync creates the folder, so it should run before the first save or
 * delete.
 */
using Newtonsoft.Json;
using MelbeRel.Classes;
using MelbeRel.Models;
using MelbeRel.Models.Validators;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace MelbeRel.ViewModels
{
    public class ComingOutExcerciseViewModel
    {
        public async Task<List<ComingOutExcerciseElement>> GetComingOutExcerciseInputsAsync()
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string folderPath = Path.Combine(docs, "ComingOutExcercise");

            if (!Directory.Exists(folderPath))
            {
                _ = Directory.CreateDirectory(folderPath);
            }

            // GetFiles returns full paths in no guaranteed order, so the Path.Combine below
            // returns each path unchanged and the list keeps that order.
            var files = Directory.GetFiles(folderPath);

            List<ComingOutExcerciseElement> inputs = new List<ComingOutExcerciseElement>();
            foreach (var file in files)
            {
                var json = await ResourceTextFileReader.ReadFromFile(Path.Combine(folderPath, file));
                var input = JsonConvert.DeserializeObject<ComingOutExcerciseElement>(await EncryptionManager.DecryptAsync(json));
                inputs.Add(input);
            }

            return inputs;
        }

        public async Task<ComingOutExcerciseElement> RetakeComingOutExcerciseDataAsync(ComingOutExcerciseElement data)
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Reloads the stored copy by Id instead of returning the object passed in.
            var json = await ResourceTextFileReader.ReadFromFile(Path.Combine(Path.Combine(docs, "ComingOutExcercise"), data.Id + ".txt"));
            return JsonConvert.DeserializeObject<ComingOutExcerciseElement>(await EncryptionManager.DecryptAsync(json));
        }

        public void DeleteComingOutExcerciseInput(ComingOutExcerciseElement data)
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var path = Path.Combine(Path.Combine(docs, "ComingOutExcercise"), data.Id + ".txt");
            File.Delete(path);
        }

        public string ValidateComingOutElement(ComingOutExcerciseElement element)
        {
            var validator = new ComingOutExcerciseElementValidator();
            var result = validator.Validate(element);

            // Returns null when the element is valid; otherwise returns only the first failing
            // rule's message.
            return result.IsValid ? null : result.Errors[0].ErrorMessage;
        }

        public async Task CreateComingOutInputAsync(ComingOutExcerciseElement element)
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var dataPath = Path.Combine(docs, "ComingOutExcercise");
            dataPath = Path.Combine(dataPath, element.Id + ".txt");
            // File.WriteAllText replaces an existing file, so saving with an existing Id
            // overwrites that entry.
            File.WriteAllText(dataPath, await EncryptionManager.EncryptAsync(JsonConvert.SerializeObject(element)));
        }
    }
}
