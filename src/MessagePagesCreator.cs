/*
 * Lists the messages of the period as tables, MessagesPerPage rows to a page, with each table
 * under its own header row and followed by a page break. The messages are fetched and sorted once;
 * when there are none, no page and no bookmark is added. GetPagesCount fetches them again and
 * rounds the count up to whole pages.
 */
using BrineMex.Model;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using System;
using System.Linq;

namespace BrineMex
{
	/// <summary>
	/// The event log: the messages of the period in date order, MessagesPerPage to a page, each page
	/// one table.
	/// </summary>
	class MessagePagesCreator : PagesCreatorBase
	{
		#region Private Fields
		private readonly IReportDataSource dataSource;
		#endregion

		#region Public Props
		public DateTime Begin { get; set; }
		public DateTime End { get; set; }
		public int MessagesPerPage { get; set; }
		#endregion

		#region Constructor
		public MessagePagesCreator(IReportDataSource dataSource)
		{
			this.dataSource = dataSource;
		}
		#endregion

		public override void AddPages(Document document)
		{
			// Materialised, so Skip and Take below page through one sorted list instead of
			// querying the source for each page.
			var messages = dataSource.GetMessages(Begin, End).OrderBy(m => m.Date).ToList();
			for (int i = 0; i < messages.Count; i += MessagesPerPage)
			{
				if (i == 0)
				{
					MakeBookmarkOnCurrentPage("Журнал событий", document);
				}
				var table = new Table(new float[] { 95, 80, 268, 80 }).UseAllAvailableWidth();
				foreach (var header in new[] { "Дата", "Категория", "Сообщение", "Пользователь" })
				{
					table.AddCell(MakeCell(header));
				}
				foreach (var message in messages.Skip(i).Take(MessagesPerPage))
				{
					table.AddCell(MakeCell($"{message.Date:dd.MM.yyyy HH:mm:ss}"))
						.AddCell(MakeCell(message.Category))
						.AddCell(MakeCell(message.Text))
						.AddCell(MakeCell(message.User));
				}
				document.Add(table);
				document.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));
			}

			Cell MakeCell(string text)
			{
				return new Cell().Add(new Paragraph(text).AddStyle(StyleBase));
			}
		}

		public override int GetPagesCount()
		{
			// Ceiling division: 23 messages at 10 a page gives (23 + 9) / 10 = 3.
			return (dataSource.GetMessages(Begin, End).Count() + MessagesPerPage - 1) / MessagesPerPage;
		}
	}
}
