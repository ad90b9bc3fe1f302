/*
 * Four color names, Red, Purple, Yellow and Green, numbered 0 to 3.
 */
namespace MelbeRel.Enums
{
	public enum ChapterColorEnum
	{
		Red,
		Purple,
		Yellow,
		Green
	}
}
