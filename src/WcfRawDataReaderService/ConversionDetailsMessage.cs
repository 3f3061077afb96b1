/*
 * Holds a user-facing message with an optional help link made of a Uri and its link text, and is
 * Serializable so ConversionErrorException can store it. The builder joins indented lines into one
 * text.
 */
using System;
using System.Globalization;
using System.Text;
namespace WcfRawDataReaderService
{
	[Serializable]
	public class ConversionDetailsMessage
	{
		public ConversionDetailsMessage(string message) : this(message, null)
		{
		}
		public ConversionDetailsMessage(string message, Tuple<Uri, string> helpLink)
		{
			Message = message;
			HelpLink = helpLink;
		}
		public string Message { get; private set; }
		public Tuple<Uri, string> HelpLink { get; private set; }
	}
	internal class ConversionDetailsMessageBuilder
	{
		private const string indent = "    ";
		private readonly StringBuilder table = new StringBuilder();
		private bool newLine;
		public void AddFormat(int numberOfIndents, string format, params object[] args)
		{
			Add(numberOfIndents, string.Format(CultureInfo.CurrentCulture, format, args));
		}
		/// <summary>
		/// Puts a line break before every line except the first, so the text never ends with one.
		/// Add(0, "a") then Add(2, "b") gives "a", a newline, then "b" after eight spaces.
		/// </summary>
		public void Add(int numberOfIndents, string line)
		{
			if (newLine)
				table.AppendLine();
			else newLine = true;
			for (int indentIndex = 0; indentIndex < numberOfIndents; indentIndex++) {
				table.Append(indent);
			}
			table.Append(line);
		}
		public override string ToString()
		{
			return table.ToString();
		}
	}
}
