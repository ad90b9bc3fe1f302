/*
 * Member names, through ToString, are the SecureStorage keys; renaming one loses stored values.
 */
namespace MelbeRel.Enums
{
	public enum StorageKeysEnum
	{
		USER_PIN,
		XML_KEY,
		USER_QUESTION,
		USER_ANSWER
	}
}
