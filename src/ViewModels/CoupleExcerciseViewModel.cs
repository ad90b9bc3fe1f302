/*
 * Keeps couple exercise elements as one file per element, <Id>.txt, in a CoupleExcercise folder
 * under local application data. The same folder also holds CoupleExcerciseResult.txt, the last
 * saved result. All files hold JSON that passes through EncryptionManager before writing and after
 * reading. SaveResult groups test elements by their current emotion into a CoupleExcerciseResult.
 * GetLastResult loads that file into _result, which GetListFromResult reads afterwards. GetPath
 * creates the folder when it is missing, so each path helper works before any data exists.
 */
using Newtonsoft.Json;
using MelbeRel.Classes;
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.Models.Validators;
using MelbeRel.Views._CustomViews.MyZone;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace MelbeRel.ViewModels
{
    public class CoupleExcerciseViewModel
    {
        /// <summary>
        /// Holds the result loaded by GetLastResult; it is null until that call completes.
        /// </summary>
        CoupleExcerciseResult _result;

        /// <summary>
        /// Shared read step: passes the file text through EncryptionManager.DecryptAsync and
        /// returns the JSON string.
        /// </summary>
        private async Task<string> ReadEncryptedAsync(string filePath)
        {
            var json = await ResourceTextFileReader.ReadFromFile(filePath);
            var decrypted = await EncryptionManager.DecryptAsync(json);

            return decrypted;
        }
        public async Task<ICollection<CoupleExcerciseElement>> GetAllElementsDataAsync()
        {
            var filePath = GetPath();
            var dataFiles = Directory.GetFiles(filePath);

            ICollection<CoupleExcerciseElement> elements = new List<CoupleExcerciseElement>();
            foreach (var dataFile in dataFiles)
            {
                // Skips the result file, which shares this folder; the test is a substring match
                // on the full path.
                if (!dataFile.Contains("CoupleExcerciseResult.txt"))
                {
                    var newPath = Path.Combine(filePath, dataFile);
                    var element = JsonConvert.DeserializeObject<CoupleExcerciseElement>(await ReadEncryptedAsync(newPath));
                    elements.Add(element);
                }
            }

            return elements;
        }

        public async Task GetLastResult()
        {
            var filePath = GetPath();
            filePath = Path.Combine(filePath, "CoupleExcerciseResult.txt");

            // Expects the result file to exist; CheckIfLastResultExists reports whether it is
            // present and non-empty.
            var result = JsonConvert.DeserializeObject<CoupleExcerciseResult>(await ReadEncryptedAsync(filePath));

            _result = result;
        }

        public async Task<ICollection<CoupleExcerciseElement>> GetListFromResult(EmotionEnum type, CoupleExcerciseEnum who)
        {
            // Needs GetLastResult to have run first, or _result is null. Results built by
            // CreateResult hold POSITIVE, NEGATIVE and NEUTRAL keys, and each list may be empty.
            return _result.AnswerElements[type].Where(x => x.Type == who).ToList();

        }

        private string GetPath()
        {
            var docs = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var filePath = Path.Combine(docs, "CoupleExcercise");

            if (!Directory.Exists(filePath))
            {
                _ = Directory.CreateDirectory(filePath);
            }
            return filePath;
        }

        private string GetPathOfData(string dataId)
        {
            return Path.Combine(GetPath(), dataId + ".txt");
        }

        private string GetResultPath()
        {
            return Path.Combine(GetPath(), "CoupleExcerciseResult.txt");
        }

        public bool CheckIfLastResultExists()
        {
            var path = GetResultPath();
            // A result file that exists but has zero length counts as no result.
            return File.Exists(path) && File.ReadAllText(path).Length > 0;
        }

        public bool CheckIfElementsExist()
        {
            var files = Directory.GetFiles(GetPath());

            // Checking 1,or more than 1
            if (CheckIfLastResultExists())
            {
                // The result file sits in the same folder, so one file is not enough here. A
                // result plus one element gives 2 files and true; a result alone gives 1 file and
                // false.
                return files.Length > 1;
            }
            else
            {                
                return files.Length != 0;
            }
        }

        public async Task<ICollection<CoupleExcerciseElement>> GetElementsDataByTypeAsync(CoupleExcerciseEnum type)
        {
            var allElements = await GetAllElementsDataAsync();
            // Reads and decrypts every element file, then filters by Type in memory.
            var elements = allElements.Where(x => x.Type == type).ToList();

            return elements;
        }

        public async Task<CoupleExcerciseElement> RetakeElementDataAsync(CoupleExcerciseElement data)
        {
            return JsonConvert.DeserializeObject<CoupleExcerciseElement>(await EncryptionManager.DecryptAsync(
                await ResourceTextFileReader.ReadFromFile(GetPathOfData(data.Id))));
        }

        public void DeleteElement(CoupleExcerciseElement data)
        {
            File.Delete(GetPathOfData(data.Id));
        }

        public string ValidateElementData(CoupleExcerciseElement element)
        {
            var validator = new CoupleExcerciseElementValidator();
            var result = validator.Validate(element);

            return result.IsValid ? null : result.Errors[0].ErrorMessage;
        }

        public async Task SaveResult(ICollection<CoupleExcerciseTestElement> elementsInStack)
        {
            var result = CreateResult(elementsInStack);
            var path = GetResultPath();
            // Overwrites the previous result file, so only the latest result is kept.
            File.WriteAllText(path, await EncryptionManager.EncryptAsync(JsonConvert.SerializeObject(result)));
        }

        private CoupleExcerciseResult CreateResult(ICollection<CoupleExcerciseTestElement> elementsInStack)
        {
            // The dictionary starts empty and gets three keys below; each emotion is added once,
            // so Add never meets a duplicate key.
            CoupleExcerciseResult result = new CoupleExcerciseResult()
            {
                AnswerElements = new Dictionary<EmotionEnum, ICollection<CoupleExcerciseElement>>()
            };

            // Example: a stack whose emotions are POSITIVE, POSITIVE, NEGATIVE gives two elements
            // under POSITIVE, one under NEGATIVE and an empty list under NEUTRAL. Any other
            // emotion value is left out.
            var elementsPositive = GetElementsByEmotion(elementsInStack, EmotionEnum.POSITIVE);
            result.AnswerElements.Add(EmotionEnum.POSITIVE, elementsPositive);

            var elementsNegative = GetElementsByEmotion(elementsInStack, EmotionEnum.NEGATIVE);
            result.AnswerElements.Add(EmotionEnum.NEGATIVE, elementsNegative);

            var elementsNeutral = GetElementsByEmotion(elementsInStack, EmotionEnum.NEUTRAL);
            result.AnswerElements.Add(EmotionEnum.NEUTRAL, elementsNeutral);

            return result;
        }

        public async Task CreateElementAsync(CoupleExcerciseElement element)
        {
            var dataPath = GetPathOfData(element.Id);

            // Writes into the folder that GetPath has just made sure exists; a file with the same
            // Id is replaced.
            File.WriteAllText(dataPath, await EncryptionManager.EncryptAsync(JsonConvert.SerializeObject(element)));
        }

        public ICollection<CoupleExcerciseElement> GetElementsByEmotion(ICollection<CoupleExcerciseTestElement> elementsInStack, EmotionEnum emotion)
        {
            // Keeps the stack order and copies out each test element's Data, the stored
            // CoupleExcerciseElement.
            var elementsTest = elementsInStack.Where(x => x.currentEmotion == emotion).ToList();
            ICollection<CoupleExcerciseElement> elements = new List<CoupleExcerciseElement>();

            foreach (var item in elementsTest)
            {
                elements.Add(item.Data);
            }

            return elements;
        }
    }
}
