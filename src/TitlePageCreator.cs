/*
 * Fills the first page with the logo, a heading naming what the report holds and the period. A
 * borderless, right-aligned table of well details follows, then a footer with today's date. It
 * bookmarks the page and forces a page break, so the next creator starts on a fresh page; this
 * matches GetPagesCount returning 1.
 */
using BrineMex.Model;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Action;
using iText.Kernel.Pdf.Canvas;
using iText.Layout;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;
using System;

namespace BrineMex
{
	class TitlePageCreator : PagesCreatorBase
	{

		#region Private Fields
		private readonly WellInfoReport info;
		#endregion

		#region Public Props
		public bool WithCharts { get; set; }
		public bool WithEvents { get; set; }
		public iText.Layout.Style StyleH1 { get; set; }
		public DateTime Begin { get; set; }
		public DateTime End { get; set; }
		public Image Logo { get; set; }
		#endregion

		#region Construct
		public TitlePageCreator(WellInfoReport info)
		{
			this.info = info;
		}
		#endregion


		public override void AddPages(Document document)
		{
			// Fixing the height at 90 points and scaling it to 33% keeps the logo the same size
			// whatever the image resolution.
			Logo.Scale(0.33f, 0.33f)
				.SetHeight(90)
				.SetMarginBottom(40)
				.SetMarginTop(60)
				.SetHorizontalAlignment(HorizontalAlignment.CENTER);
			document.Add(Logo);
			// With charts and events both on, the heading takes two lines; with neither, it is an
			// empty paragraph.
			var topTitleParagraph = new Paragraph(((WithCharts ? "ВРЕМЕННАЯ ДИАГРАММА" : "")+(WithEvents ? (WithCharts ? "\r\n И ЖУРНАЛ СОБЫТИЙ": "ЖУРНАЛ СОБЫТИЙ"): "")))
				.AddStyle(StyleH1);
			document.Add(topTitleParagraph);
			var topTextParagraph = new Paragraph($"период: {Begin:dd.MM.yyyy HH:mm} - {End:dd.MM.yyyy HH:mm}")
				.AddStyle(StyleBase)
				.SetTextAlignment(TextAlignment.CENTER)
				.SetMarginBottom(40);
			document.Add(topTextParagraph);
			Table table = new Table(1).UseAllAvailableWidth();


			table.AddCell(MakeCellTextRight("Заказчик: " + info.Customer));
			table.AddCell(MakeCellTextRight("Месторождение: " + info.Deposit));
			table.AddCell(MakeCellTextRight("Куст: " + info.Cluster));
			table.AddCell(MakeCellTextRight("Скважина: " + info.Well));
			// This date uses the current culture's default DateTime format, unlike the fixed
			// dd.MM.yyyy period above.
			table.AddCell(MakeCellTextRight($"Начало бурения: {info.DrillingStartDate}"));
			table.AddCell(MakeCellTextRight("часовой пояс: " + info.TimeZoneId));

			document.Add(table);

			AddFooter(document, $"Сформирован {DateTime.Now: dd.MM.yyyy}", TextAlignment.CENTER);

			MakeBookmarkOnCurrentPage("Титульный лист", document);

			document.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));

			// Reads StyleBase each time it is called, so StyleBase must be set before AddPages.
			Cell MakeCellTextRight(string text)
			{
				return new Cell().SetBorder(Border.NO_BORDER)
					.Add(new Paragraph(text)
						.AddStyle(StyleBase)
						.SetTextAlignment(TextAlignment.RIGHT));
			}
		}

		public override int GetPagesCount()
		{
			return 1;
		}
	}
}
