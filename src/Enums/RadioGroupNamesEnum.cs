/*
 * Five values, SayingWay through AdditionalQuestions, numbered 0 to 4 in order.
 */
namespace MelbeRel.Enums
{
	public enum RadioGroupNamesEnum
	{
		SayingWay,
		Reaction,
		TimeForThinking,
		Request,
		AdditionalQuestions
	}
}
