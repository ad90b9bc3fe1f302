/*
 * Loads XML documents embedded as resources named "MelbeRel.TextMaterials." plus a file name,
 * walks the children of the root element, and turns each known element into model objects or
 * caller callbacks, skipping unknown element names at every level. ReadMainData builds a fresh
 * MainChapter from the chapter's "_0.xml" file, using text nodes as introduction paragraphs and
 * subchapter nodes as Chapter entries, then hands it to ChapterInfoHolder. ReadChapterData needs
 * CurrentChapter set first, and also CurrentPage when the file has element nodes. It delivers
 * headers, bookmarks, texts, tables, images and question elements to the callbacks in document
 * order, then calls scrollToBookmark once.
 */
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.Views;
using MelbeRel.Views.CustomViews;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Classes
{
	public class ResourceTextFileReader
	{
		public MainChapter CurrentMainChapter { get; set; }
		public Chapter CurrentChapter { get; set; }
		public SubchapterPage CurrentPage { get; set; }

		/// <summary>
		/// Returns an empty string when no resource has that name; every caller passes the result
		/// straight to XmlDocument.LoadXml, which throws on empty input.
		/// </summary>
		private async Task<string> GetResourceTextFile(string filename)
		{
			string result = string.Empty;

			using (Stream stream = this.GetType().Assembly.GetManifestResourceStream("MelbeRel.TextMaterials." + filename))
			{
				if (stream != null)
				{
					using (var reader = new StreamReader(stream))
					{
						result = await reader.ReadToEndAsync();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Lines are appended without separators, so a file holding "a", newline, "b" comes back as
		/// "ab".
		/// </summary>
		public async static Task<string> ReadFromFile(string path)
		{
			var builder = new StringBuilder();
			using (var fs = File.OpenRead(path))
			{
				using (var sr = new StreamReader(fs))
				{
					string line;
					while ((line = await sr.ReadLineAsync()) != null)
					{
						builder.Append(line);
					}
				}
			}

			return builder.ToString();
		}

		public async Task ReadMainData(ChapterNamesEnum chapterName)
		{
			// For example, ChapterNamesEnum.AID loads the resource
			// "MelbeRel.TextMaterials.AID_0.xml".
			string result = await GetResourceTextFile(chapterName.ToString() + "_0.xml");

			CurrentMainChapter = new MainChapter();
			CurrentMainChapter.IntroductionTexts = new List<string>();

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(result);

			foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
			{
				switch (node.Name)
				{
					case (nameof(XmlNodeNamesEnum.text)):
						CurrentMainChapter.IntroductionTexts.Add(RemoveWhiteSigns(node.InnerText));
						break;
					case (nameof(XmlNodeNamesEnum.subchapter)):
						MainAddNewChapter(node, chapterName);
						break;
					default:
						break;
				}
			}

			ChapterInfoHolder.SetMainChapter(chapterName, CurrentMainChapter);
		}

		public async Task ReadChapterData(Action<string> addHeader, Action<string> addBookmark, Action<ChapterElement> addQuestion, Action<ChapterText> addText, Action<ChapterTable> addTable, Action<string> addImage, Action scrollToBookmark)
		{
			// For example, ChapterName HELP with ChapterNumber 3 gives "HELP_3.xml".
			string filename = CurrentChapter.ChapterName.ToString() + "_" + CurrentChapter.ChapterNumber.ToString() + ".xml";

			string result = await GetResourceTextFile(filename);

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(result);

			foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
			{
				switch (node.Name)
				{
					case (nameof(XmlNodeNamesEnum.header)):
						addHeader(node.InnerText);
						break;
					case (nameof(XmlNodeNamesEnum.textElement)):
						// Passing the addText delegate as the target makes ReadTextElement take
						// its Action<ChapterText> branch.
						await ReadTextElement(node, addText);
						break;
					case (nameof(XmlNodeNamesEnum.bookmark)):
						addBookmark(RemoveWhiteSigns(node.InnerText));
						break;
					case (nameof(XmlNodeNamesEnum.table)):
						await ReadTableNoElement(node, addTable);
						break;
					case (nameof(XmlNodeNamesEnum.image)):
						addImage(RemoveWhiteSigns(node.InnerText));
						break;
					case (nameof(XmlNodeNamesEnum.element)):
						await ReadQuestion(node, addQuestion);
						break;
					default:
						break;
				}
			}
			// Runs only after every node has been delivered through the callbacks.
			scrollToBookmark();
		}

		private void MainAddNewChapter(XmlNode node, ChapterNamesEnum chapterName)
		{
			// Only the first attribute is read, and its text after the first underscore must parse
			// as an int: "x_4" gives ChapterNumber 4, while a value with no underscore or a
			// non-numeric part throws.
			var id_values = node.Attributes[0].Value.Split('_');
			var chapter = new Chapter()
			{
				Name = node.InnerText, 
				ChapterNumber = int.Parse(id_values[1]), 
				ChapterName = chapterName, 
				Color = ChapterInfoHolder.GetChapterColor(chapterName)
			};

			CurrentMainChapter.AddChapter(chapter);
		}

		private async Task ReadQuestion(XmlNode question, Action<ChapterElement> addQuestion)
		{
			var questionElement = GetNewChapterElement();

			// Attributes are read by position: the first must exactly match QUESTION or INFO
			// (Enum.Parse is case-sensitive here), and the second is the title.
			var type = (ChapterElementTypeEnum) Enum.Parse(typeof(ChapterElementTypeEnum), question.Attributes[0].Value);
			var title = question.Attributes[1].Value;

			questionElement.SetHeader(title, type);

			foreach (XmlNode node in question.ChildNodes)
			{
				switch (node.Name)
				{
					case (nameof(XmlNodeNamesEnum.textElement)):
						await ReadTextElement(node, questionElement);
						break;
					case (nameof(XmlNodeNamesEnum.table)):
						await ReadTable(questionElement, node);
						break;
					case (nameof(XmlNodeNamesEnum.image)):
						questionElement.AddImage(RemoveWhiteSigns(node.InnerText));
						break;
					default:
						break;
				}
			}

			addQuestion(questionElement);
		}

		/// <summary>
		/// Dispatches on the runtime type of the target: a ChapterElement or ChapterTable receives
		/// the text directly, and a delegate is invoked with it; for any other type the text is
		/// built and dropped.
		/// </summary>
		private async Task ReadTextElement<T>(XmlNode text, T actionElement)
		{
			var chapterText = await CreateChapterText(text);

			if(actionElement is ChapterElement)
				(actionElement as ChapterElement).AddText(chapterText);
			else if(actionElement is Action<ChapterText>)
				(actionElement as Action<ChapterText>).Invoke(chapterText);
			else if (actionElement is ChapterTable)
				(actionElement as ChapterTable).AddText(chapterText);
		}

		/// <summary>
		/// Appends plain, bold and link runs in document order; link and zoneLink read one
		/// attribute and chapterLink reads two, all by position.
		/// </summary>
		private async Task<ChapterText> CreateChapterText(XmlNode text)
		{
			var chapterText = new ChapterText();
			foreach (XmlNode node in text.ChildNodes)
			{
				switch (node.Name)
				{
					case (nameof(XmlNodeNamesEnum.text)):
						chapterText.AddText(RemoveWhiteSigns(node.InnerText));
						break;
					case (nameof(XmlNodeNamesEnum.boldText)):
						chapterText.AddBoldText(RemoveWhiteSigns(node.InnerText));
						break;
					case (nameof(XmlNodeNamesEnum.link)):
						chapterText.AddLink(RemoveWhiteSigns(node.InnerText), node.Attributes[0].Value);
						break;
					case (nameof(XmlNodeNamesEnum.chapterLink)):
						await chapterText.AddChapterLink(RemoveWhiteSigns(node.InnerText), node.Attributes[0].Value, node.Attributes[1].Value);
						break;
					case (nameof(XmlNodeNamesEnum.zoneLink)):
						chapterText.AddZoneLink(RemoveWhiteSigns(node.InnerText), node.Attributes[0].Value);
						break;
					default:
						break;
				}
			}

			return chapterText;
		}

		private async Task<ChapterTable> CreateTable(XmlNode table)
		{
			var tableElement = GetNewTableElement();

			foreach (XmlNode node in table.ChildNodes)
			{
				switch (node.Name)
				{
					case (nameof(XmlNodeNamesEnum.tableHeader)):
						tableElement.AddHeader(RemoveWhiteSigns(node.InnerText));
						break;
					case (nameof(XmlNodeNamesEnum.textElement)):
						await ReadTextElement(node, tableElement);
						break;
					case (nameof(XmlNodeNamesEnum.separate)):
						tableElement.AddTableSeparator();
						break;
					case (nameof(XmlNodeNamesEnum.point)):
						// The attribute is passed only when the point has exactly one; with zero
						// or two attributes the point gets null.
						tableElement.AddTablePoint(RemoveWhiteSigns(node.InnerText), node.Attributes.Count == 1 ? node.Attributes[0].Value : null);
						break;
					case (nameof(XmlNodeNamesEnum.image)):
						tableElement.AddImage(RemoveWhiteSigns(node.InnerText));
						break;
					default:
						break;
				}
			}
			return tableElement;
		}

		/// <summary>
		/// Builds the same table as ReadTableNoElement but attaches it to a question element
		/// instead of a callback.
		/// </summary>
		private async Task ReadTable(ChapterElement questionElement, XmlNode table)
		{
			var tableElement = await CreateTable(table);
			questionElement.AddTable(tableElement);
		}

		private async Task ReadTableNoElement(XmlNode table, Action<ChapterTable> addTable)
		{
			var tableElement = await CreateTable(table);
			addTable(tableElement);
		}

		private ChapterTable GetNewTableElement()
		{
			return new ChapterTable(CurrentChapter.Color);
		}

		/// <summary>
		/// Uses CurrentPage and CurrentChapter.Color, so CurrentChapter must be set before any
		/// element node is read.
		/// </summary>
		private ChapterElement GetNewChapterElement()
		{
			return new ChapterElement(CurrentPage, CurrentChapter.Color);
		}

		/// <summary>
		/// Trims each line, collapses whitespace runs to one space, then strips any remaining line
		/// breaks: "  Hello\n   world  " becomes "Hello world".
		/// </summary>
		private string RemoveWhiteSigns(string text)
		{
			string result = Regex.Replace(text, @"^\s*", "", RegexOptions.Multiline);
			result = Regex.Replace(result, @"\s*$", "", RegexOptions.Multiline);
			result = Regex.Replace(result, @"\s+", " ");
			result = Regex.Replace(result, @"\n|\r", string.Empty);
			return result;
		}

		/// <summary>
		/// Reads "_BOT.xml" and awaits addTopic for each topic node in turn, passing the cleaned
		/// text and the first two attribute values by position.
		/// </summary>
		public async Task ReadBotTopics(Func<string, string, string, Task> addTopic)
		{
			string result = await GetResourceTextFile("_BOT.xml");

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(result);

			foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
			{
				if (node.Name == (nameof(XmlNodeNamesEnum.topic)))
				{
					await addTopic(RemoveWhiteSigns(node.InnerText), node.Attributes[0].Value, node.Attributes[1].Value);
				}
			}
		}
	}
}
