/*
 * Member names, taken with nameof, must exactly match the XML element names that the parsing
 * switches compare against.
 */
namespace MelbeRel.Enums
{
	public enum XmlNodeNamesEnum
	{
		chapter,
		introduction,
		subchapter,
		header,
		bookmark,
		element,
		table,
		image,
		textElement,
		boldText,
		text,
		link,
		chapterLink,
		zoneLink,
		separate,
		tableHeader,
		point,
		bot,
		topic,
		info
	}
}
