/*
 * Member names prefix resource files, such as "AID_0.xml" and "AID_3.xml".
 */
namespace MelbeRel.Enums
{
	public enum ChapterNamesEnum
	{
		ADVICES,
		AID,
		COMINGOUT,
		DATES,
		HELP,
		HISTORY,
		IDENTITY,
		INFO,
		ORIENTATION,
		RIGHTS,
		STARTHERE,
		WELLBEING
	}
}
