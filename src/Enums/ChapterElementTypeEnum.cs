/*
 * Parsed by exact name from an element node's first XML attribute.
 */
namespace MelbeRel.Enums
{
	public enum ChapterElementTypeEnum
	{
		QUESTION,
		INFO
	}
}
