/*
 * Member names, taken with nameof, are folder names under local application data.
 */
namespace MelbeRel.Enums
{
	public enum PathNamesEnum
	{
		EmotionDiary,
		Notes,
		SavedBookmarks,
		CoupleExcercise,
		CoupleExcerciseResult,
		ComingOutExcercise
	}
}
