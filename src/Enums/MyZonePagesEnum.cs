/*
 * Six values, MY_ZONE through NOTES, numbered 0 to 5 in order.
 */
namespace MelbeRel.Enums
{
	public enum MyZonePagesEnum
	{
		MY_ZONE,
		EMOTION_DIARY,
		COUPLE_EXCERCISE,
		BOOKMARKS,
		BEFORE_COMINGOUT,
		NOTES
	}
}
