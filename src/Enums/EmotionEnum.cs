/*
 * Three values, POSITIVE, NEUTRAL and NEGATIVE, numbered 0 to 2 in order.
 */
namespace MelbeRel.Enums
{
	public enum EmotionEnum
	{
		POSITIVE,
		NEUTRAL,
		NEGATIVE
	}
}
