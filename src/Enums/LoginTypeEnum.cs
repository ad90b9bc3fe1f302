/*
 * Three values, LOGIN, REGISTER and FORGOT, numbered 0 to 2 in order.
 */
namespace MelbeRel.Enums
{
	public enum LoginTypeEnum
	{
		LOGIN,
		REGISTER,
		FORGOT
	}
}
