/*
 * Builds a view model holding one chapter's data and its display color. The private constructor
 * makes callers use the async Create factory, which awaits loading before it returns the instance.
 */
using MelbeRel.Classes;
using MelbeRel.Enums;
using System.Threading.Tasks;
using MelbeRel.Models;

namespace MelbeRel.ViewModels
{
    public class ChapterViewModel
    {
        public ChapterColorEnum currentColor;

        public MainChapter MainChapter { get; set; }

        private ChapterViewModel()
        {

        }

        public static async Task<ChapterViewModel> Create(ChapterNamesEnum chapterCode, ChapterColorEnum color)
        {
            ChapterViewModel vm = new ChapterViewModel();
            await vm.Initialize(chapterCode, color);
            return vm;
        }
                
        private async Task Initialize(ChapterNamesEnum chapterCode, ChapterColorEnum color)
        {
            currentColor = color;
            await SetData(chapterCode);
        }
        
        private async Task SetData(ChapterNamesEnum chapterCode)
        {
            // Resource reading is skipped when ChapterInfoHolder already reports the chapter as
            // non-empty. In either case, MainChapter is then taken from the holder.
            if (ChapterInfoHolder.IsChapterEmpty(chapterCode))
            {
                ResourceTextFileReader fileReader = new ResourceTextFileReader();
                await fileReader.ReadMainData(chapterCode);
            }

            MainChapter = ChapterInfoHolder.GetChapterInfo(chapterCode);
        }

    }
}
