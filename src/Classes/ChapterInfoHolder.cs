/*
 * Keeps one cached MainChapter per ChapterNamesEnum value in static slots and builds the
 * Xamarin.Forms pages that show them. The lookups by name (IsChapterEmpty, GetChapterInfo,
 * GetChapterList) and SetMainChapter all switch over the same twelve names, so a new chapter name
 * must be added to every switch. The navigation methods create a fresh page on each call and walk
 * the twelve main chapters as a ring. GetChapterPageLink ties these together: it parses a link
 * code, loads the chapter through ResourceTextFileReader when its slot is null, then opens either
 * the main chapter page or one of its subchapters.
 */
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.Views;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelbeRel.Classes
{
    /// <summary>
    /// All members are static, so the cached chapters are shared by every caller for the life of
    /// the process and are emptied only by storing null into a slot.
    /// </summary>
    public class ChapterInfoHolder
    {
        /// <summary>
        /// Cache slots, one per chapter name; null means nothing is stored yet, which is what
        /// IsChapterEmpty reports and what GetChapterPageLink checks before loading. The public
        /// setters allow writes that bypass SetMainChapter.
        /// </summary>
        public static MainChapter AdvicesChapter { get; set; }
        public static MainChapter AidChapter { get; set; }
        public static MainChapter ComingOutChapter { get; set; }
        public static MainChapter DatesChapter { get; set; }
        public static MainChapter HelpChapter { get; set; }
        public static MainChapter HistoryChapter { get; set; }
        public static MainChapter IdentityChapter { get; set; }
        public static MainChapter InfoChapter { get; set; }
        public static MainChapter OrientationChapter { get; set; }
        public static MainChapter RightsChapter { get; set; }
        public static MainChapter StartHereChapter { get; set; }
        public static MainChapter WellbeingChapter { get; set; }

        /// <summary>
        /// Lets callers load a chapter before reading it, since GetChapterList cannot cope with an
        /// empty slot.
        /// </summary>
        public static bool IsChapterEmpty(ChapterNamesEnum chapterName)
        {
            switch (chapterName)
            {
                case ChapterNamesEnum.ADVICES:
                    return AdvicesChapter == null;
                case ChapterNamesEnum.AID:
                    return AidChapter == null;
                case ChapterNamesEnum.COMINGOUT:
                    return ComingOutChapter == null;
                case ChapterNamesEnum.DATES:
                    return DatesChapter == null;
                case ChapterNamesEnum.HELP:
                    return HelpChapter == null;
                case ChapterNamesEnum.HISTORY:
                    return HistoryChapter == null;
                case ChapterNamesEnum.IDENTITY:
                    return IdentityChapter == null;
                case ChapterNamesEnum.INFO:
                    return InfoChapter == null;
                case ChapterNamesEnum.ORIENTATION:
                    return OrientationChapter == null;
                case ChapterNamesEnum.RIGHTS:
                    return RightsChapter == null;
                case ChapterNamesEnum.STARTHERE:
                    return StartHereChapter == null;
                case ChapterNamesEnum.WELLBEING:
                    return WellbeingChapter == null;
                // A value outside the twelve names has no slot, so it counts as empty and
                // GetChapterPageLink would ask the reader to load it.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns the cached object itself, or null for an empty slot or a name with no slot, so
        /// callers must check for null.
        /// </summary>
        public static MainChapter GetChapterInfo(ChapterNamesEnum chapterName)
        {
            switch (chapterName)
            {
                case ChapterNamesEnum.ADVICES:
                    return AdvicesChapter;
                case ChapterNamesEnum.AID:
                    return AidChapter;
                case ChapterNamesEnum.COMINGOUT:
                    return ComingOutChapter;
                case ChapterNamesEnum.DATES:
                    return DatesChapter;
                case ChapterNamesEnum.HELP:
                    return HelpChapter;
                case ChapterNamesEnum.HISTORY:
                    return HistoryChapter;
                case ChapterNamesEnum.IDENTITY:
                    return IdentityChapter;
                case ChapterNamesEnum.INFO:
                    return InfoChapter;
                case ChapterNamesEnum.ORIENTATION:
                    return OrientationChapter;
                case ChapterNamesEnum.RIGHTS:
                    return RightsChapter;
                case ChapterNamesEnum.STARTHERE:
                    return StartHereChapter;
                case ChapterNamesEnum.WELLBEING:
                    return WellbeingChapter;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unlike GetChapterInfo, this reads Chapters straight off the slot, so an empty slot
        /// throws a NullReferenceException; check IsChapterEmpty first. It returns null only for a
        /// name with no slot or when the stored chapter's Chapters is null.
        /// </summary>
        public static List<Chapter> GetChapterList(ChapterNamesEnum chapterName)
        {
            switch (chapterName)
            {
                case ChapterNamesEnum.ADVICES:
                    return AdvicesChapter.Chapters;
                case ChapterNamesEnum.AID:
                    return AidChapter.Chapters;
                case ChapterNamesEnum.COMINGOUT:
                    return ComingOutChapter.Chapters;
                case ChapterNamesEnum.DATES:
                    return DatesChapter.Chapters;
                case ChapterNamesEnum.HELP:
                    return HelpChapter.Chapters;
                case ChapterNamesEnum.HISTORY:
                    return HistoryChapter.Chapters;
                case ChapterNamesEnum.IDENTITY:
                    return IdentityChapter.Chapters;
                case ChapterNamesEnum.INFO:
                    return InfoChapter.Chapters;
                case ChapterNamesEnum.ORIENTATION:
                    return OrientationChapter.Chapters;
                case ChapterNamesEnum.RIGHTS:
                    return RightsChapter.Chapters;
                case ChapterNamesEnum.STARTHERE:
                    return StartHereChapter.Chapters;
                case ChapterNamesEnum.WELLBEING:
                    return WellbeingChapter.Chapters;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Replaces whatever the slot held; passing null empties it again. A name with no slot
        /// matches no case and the call does nothing.
        /// </summary>
        public static void SetMainChapter(ChapterNamesEnum chapterName, MainChapter mainChapter)
        {
            switch (chapterName)
            {
                case ChapterNamesEnum.ADVICES:
                    AdvicesChapter = mainChapter;
                    break;
                case ChapterNamesEnum.AID:
                    AidChapter = mainChapter;
                    break;
                case ChapterNamesEnum.COMINGOUT:
                    ComingOutChapter = mainChapter;
                    break;
                case ChapterNamesEnum.DATES:
                    DatesChapter = mainChapter;
                    break;
                case ChapterNamesEnum.HELP:
                    HelpChapter = mainChapter;
                    break;
                case ChapterNamesEnum.HISTORY:
                    HistoryChapter = mainChapter;
                    break;
                case ChapterNamesEnum.IDENTITY:
                    IdentityChapter = mainChapter;
                    break;
                case ChapterNamesEnum.INFO:
                    InfoChapter = mainChapter;
                    break;
                case ChapterNamesEnum.ORIENTATION:
                    OrientationChapter = mainChapter;
                    break;
                case ChapterNamesEnum.RIGHTS:
                    RightsChapter = mainChapter;
                    break;
                case ChapterNamesEnum.STARTHERE:
                    StartHereChapter = mainChapter;
                    break;
                case ChapterNamesEnum.WELLBEING:
                    WellbeingChapter = mainChapter;
                    break;
            }
        }

        /// <summary>
        /// Creates a new SubchapterPage for one subchapter. When the caller gives no position, -1
        /// is passed through unchanged; GetChapterPageLink passes the element number parsed from a
        /// link.
        /// </summary>
        public static Page GetChapterPage(Chapter chapter, int scrollPosition = -1)
        {
            return new SubchapterPage(chapter, scrollPosition);
        }

        /// <summary>
        /// Builds a new MainChapterPage on every call rather than reusing one.
        /// </summary>
        public static Page GetMainChapter(ChapterNamesEnum chapterName)
        {
            switch (chapterName)
            {
                case ChapterNamesEnum.STARTHERE:
                    return new MainChapterPage(ChapterNamesEnum.STARTHERE);
                case ChapterNamesEnum.HISTORY:
                    return new MainChapterPage(ChapterNamesEnum.HISTORY);
                case ChapterNamesEnum.WELLBEING:
                    return new MainChapterPage(ChapterNamesEnum.WELLBEING);
                case ChapterNamesEnum.COMINGOUT:
                    return new MainChapterPage(ChapterNamesEnum.COMINGOUT);
                case ChapterNamesEnum.DATES:
                    return new MainChapterPage(ChapterNamesEnum.DATES);
                case ChapterNamesEnum.AID:
                    return new MainChapterPage(ChapterNamesEnum.AID);
                case ChapterNamesEnum.RIGHTS:
                    return new MainChapterPage(ChapterNamesEnum.RIGHTS);
                case ChapterNamesEnum.ORIENTATION:
                    return new MainChapterPage(ChapterNamesEnum.ORIENTATION);
                case ChapterNamesEnum.HELP:
                    return new MainChapterPage(ChapterNamesEnum.HELP);
                case ChapterNamesEnum.IDENTITY:
                    return new MainChapterPage(ChapterNamesEnum.IDENTITY);
                case ChapterNamesEnum.INFO:
                    return new MainChapterPage(ChapterNamesEnum.INFO);
                case ChapterNamesEnum.ADVICES:
                    return new MainChapterPage(ChapterNamesEnum.ADVICES);
                // Any name outside the twelve falls back to a new main menu page instead of
                // throwing.
                default:
                    return new MainMenu();
            }
        }

        /// <summary>
        /// Steps one place back around the ring that GetNextMainChapter walks forward, so the two
        /// are exact inverses. For example, Next(HELP) opens ADVICES and Previous(ADVICES) opens
        /// HELP, while Previous(STARTHERE) wraps round to AID.
        /// </summary>
        public static Page GetPreviousMainChapter(ChapterNamesEnum chapterName)
        {
            switch (chapterName)
            {
                case ChapterNamesEnum.STARTHERE:
                    return new MainChapterPage(ChapterNamesEnum.AID);
                case ChapterNamesEnum.HISTORY:
                    return new MainChapterPage(ChapterNamesEnum.RIGHTS);
                case ChapterNamesEnum.WELLBEING:
                    return new MainChapterPage(ChapterNamesEnum.INFO);
                case ChapterNamesEnum.COMINGOUT:
                    return new MainChapterPage(ChapterNamesEnum.IDENTITY);
                case ChapterNamesEnum.DATES:
                    return new MainChapterPage(ChapterNamesEnum.HISTORY);
                case ChapterNamesEnum.AID:
                    return new MainChapterPage(ChapterNamesEnum.ADVICES);
                case ChapterNamesEnum.RIGHTS:
                    return new MainChapterPage(ChapterNamesEnum.COMINGOUT);
                case ChapterNamesEnum.ORIENTATION:
                    return new MainChapterPage(ChapterNamesEnum.STARTHERE);
                case ChapterNamesEnum.HELP:
                    return new MainChapterPage(ChapterNamesEnum.WELLBEING);
                case ChapterNamesEnum.IDENTITY:
                    return new MainChapterPage(ChapterNamesEnum.ORIENTATION);
                case ChapterNamesEnum.INFO:
                    return new MainChapterPage(ChapterNamesEnum.DATES);
                case ChapterNamesEnum.ADVICES:
                    return new MainChapterPage(ChapterNamesEnum.HELP);
                default:
                    return new MainMenu();
            }
        }

        /// <summary>
        /// The twelve main chapters form a closed ring: STARTHERE, ORIENTATION, IDENTITY,
        /// COMINGOUT, RIGHTS, HISTORY, DATES, INFO, WELLBEING, HELP, ADVICES, AID, then back to
        /// STARTHERE. To reorder or insert a chapter, change this switch and GetPreviousMainChapter
        /// together so each stays the inverse of the other.
        /// </summary>
        public static Page GetNextMainChapter(ChapterNamesEnum chapterName)
        {
            switch (chapterName)
            {
                case ChapterNamesEnum.STARTHERE:
                    return new MainChapterPage(ChapterNamesEnum.ORIENTATION);
                case ChapterNamesEnum.HISTORY:
                    return new MainChapterPage(ChapterNamesEnum.DATES);
                case ChapterNamesEnum.WELLBEING:
                    return new MainChapterPage(ChapterNamesEnum.HELP);
                case ChapterNamesEnum.COMINGOUT:
                    return new MainChapterPage(ChapterNamesEnum.RIGHTS);
                case ChapterNamesEnum.DATES:
                    return new MainChapterPage(ChapterNamesEnum.INFO);
                case ChapterNamesEnum.AID:
                    return new MainChapterPage(ChapterNamesEnum.STARTHERE);
                case ChapterNamesEnum.RIGHTS:
                    return new MainChapterPage(ChapterNamesEnum.HISTORY);
                case ChapterNamesEnum.ORIENTATION:
                    return new MainChapterPage(ChapterNamesEnum.IDENTITY);
                case ChapterNamesEnum.HELP:
                    return new MainChapterPage(ChapterNamesEnum.ADVICES);
                case ChapterNamesEnum.IDENTITY:
                    return new MainChapterPage(ChapterNamesEnum.COMINGOUT);
                case ChapterNamesEnum.INFO:
                    return new MainChapterPage(ChapterNamesEnum.WELLBEING);
                case ChapterNamesEnum.ADVICES:
                    return new MainChapterPage(ChapterNamesEnum.AID);
                default:
                    return new MainMenu();
            }
        }

        /// <summary>
        /// Sorts the chapters into four colour groups of three. IDENTITY, INFO and COMINGOUT are
        /// red, STARTHERE, HISTORY and WELLBEING are yellow, and ORIENTATION, RIGHTS and HELP are
        /// green.
        /// </summary>
        public static ChapterColorEnum GetChapterColor(ChapterNamesEnum chapterName)
        {
            if(chapterName == ChapterNamesEnum.IDENTITY || chapterName == ChapterNamesEnum.INFO || chapterName == ChapterNamesEnum.COMINGOUT)
            {
                return ChapterColorEnum.Red;
            }
            if (chapterName == ChapterNamesEnum.STARTHERE || chapterName == ChapterNamesEnum.HISTORY || chapterName == ChapterNamesEnum.WELLBEING)
            {
                return ChapterColorEnum.Yellow;
            }
            if (chapterName == ChapterNamesEnum.ORIENTATION || chapterName == ChapterNamesEnum.RIGHTS || chapterName == ChapterNamesEnum.HELP)
            {
                return ChapterColorEnum.Green;
            }
            // Whatever is left, namely ADVICES, AID, DATES and any value outside the twelve names,
            // is purple.
            return ChapterColorEnum.Purple;
        }

        /// <summary>
        /// code has the form NAME_NUMBER, where NAME is spelled as a ChapterNamesEnum member and
        /// NUMBER is 0 for the main chapter page or a 1-based subchapter index; elementToOpen must
        /// be an integer string. Malformed input throws rather than returning the menu: a code
        /// without an underscore fails at splitted[1], and non-numeric parts fail in int.Parse.
        /// </summary>
        public static async Task<Page> GetChapterPageLink(string code, string elementToOpen)
        {
            // Only the first two parts are read, so in "HISTORY_3_x" the trailing part is ignored.
            string[] splitted = code.Split('_');
            // Enum.Parse is case-sensitive here, so "history_3" throws. A numeric name such as
            // "40_1" is also accepted and cast, even when it matches no member.
            ChapterNamesEnum chapterName = (ChapterNamesEnum)System.Enum.Parse(typeof(ChapterNamesEnum), splitted[0]);
            int chapterNumber = int.Parse(splitted[1]);
            int elementNumber = int.Parse(elementToOpen);
            // The chapter is loaded only while its slot is null, so later links reuse the cached
            // copy. The await must finish before the lookups below read the slot.
            if (IsChapterEmpty(chapterName))
            {
                ResourceTextFileReader reader = new ResourceTextFileReader();
                await reader.ReadMainData(chapterName);
            }
            Page nextPage = null;
            // Zero opens the main chapter page and ignores the element number; for example,
            // "AID_0" gives GetMainChapter(AID).
            if (chapterNumber == 0)
            {
                nextPage = GetMainChapter(chapterName);
            }
            else
            {
                // If the slot is still null after loading, GetChapterList throws rather than
                // returning null, so the check below catches only a stored chapter whose Chapters
                // is null.
                List<Chapter> chapters = GetChapterList(chapterName);
                if (chapters == null)
                {
                    return new MainMenu();
                }
                // Converts the 1-based number to a list index. For example, "HISTORY_3" with
                // elementToOpen "5" opens chapters[2] with 5 as its scroll position. A negative
                // number, or one larger than the list count, throws ArgumentOutOfRangeException.
                nextPage = GetChapterPage(chapters[chapterNumber - 1], elementNumber);
            }

            return nextPage;
        }
    }
}
