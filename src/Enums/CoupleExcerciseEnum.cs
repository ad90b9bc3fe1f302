/*
 * Two values, ME and YOU, numbered 0 and 1 by declaration order.
 */
namespace MelbeRel.Enums
{
	public enum CoupleExcerciseEnum
	{
		ME,
		YOU
	}
}
