// Stands in for iText 7 (iText.Kernel.Pdf): the PDF file, its pages, bookmarks and canvas, handed on
// to iTextSharp.LGPLv2.Core.
using iText.Kernel.Colors;
using iText.Kernel.Events;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Navigation;
using System;
using System.Collections.Generic;
using System.IO;
using Sharp = iTextSharp.text;
using SharpPdf = iTextSharp.text.pdf;

namespace iText.Kernel.Pdf
{
	public class PdfWriter
	{
		internal readonly Stream Stream;

		public PdfWriter(Stream stream)
		{
			Stream = stream;
		}
	}

	/// <summary>
	/// A page is started when the one before it ends, but START_PAGE is raised only when something
	/// is written on it, so a page that stays empty, and is left out of the file, is not reported.
	/// </summary>
	public class PdfDocument : IDisposable
	{
		#region Internal
		internal readonly Sharp.Document Document = new Sharp.Document();
		internal readonly SharpPdf.PdfWriter Writer;
		private readonly List<IEventHandler> startPageHandlers = new List<IEventHandler>();
		private PageSize defaultPageSize = PageSize.A4;
		private bool pageReported = true;
		#endregion

		#region Constructor
		public PdfDocument(PdfWriter writer)
		{
			Writer = SharpPdf.PdfWriter.GetInstance(Document, writer.Stream);
			Writer.PageEvent = new PageEvents(this);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// iTextSharp adds each font to the file where it is used, so nothing is left to do here.
		/// </summary>
		public void AddFont(PdfFont font)
		{
		}

		public void SetDefaultPageSize(PageSize pageSize)
		{
			defaultPageSize = pageSize;
			Document.SetPageSize(new Sharp.Rectangle(pageSize.GetWidth(), pageSize.GetHeight()));
		}

		public PageSize GetDefaultPageSize() => defaultPageSize;

		public void AddEventHandler(string type, IEventHandler handler)
		{
			if (type == PdfDocumentEvent.START_PAGE)
			{
				startPageHandlers.Add(handler);
			}
		}

		public PdfPage GetLastPage() => new PdfPage(this, Writer.CurrentPageNumber);

		public PdfOutline GetOutlines(bool updateOutlines) => new PdfOutline(this, null);

		public void Close()
		{
			if (Document.IsOpen())
			{
				Document.Close();
			}
		}

		public void Dispose() => Close();
		#endregion

		#region Internal Methods
		internal void Open()
		{
			if (!Document.IsOpen())
			{
				Document.Open();
			}
		}

		/// <summary>
		/// Called before anything is written on the current page.
		/// </summary>
		internal void BeginPageContent()
		{
			if (!pageReported)
			{
				pageReported = true;
				foreach (var handler in startPageHandlers)
				{
					handler.HandleEvent(new PdfDocumentEvent());
				}
			}
		}

		private class PageEvents : SharpPdf.PdfPageEventHelper
		{
			private readonly PdfDocument owner;

			public PageEvents(PdfDocument owner)
			{
				this.owner = owner;
			}

			public override void OnStartPage(SharpPdf.PdfWriter writer, Sharp.Document document)
			{
				owner.pageReported = false;
			}
		}
		#endregion
	}

	public class PdfPage
	{
		internal readonly PdfDocument Document;
		internal readonly int Number;

		internal PdfPage(PdfDocument document, int number)
		{
			Document = document;
			Number = number;
		}
	}

	/// <summary>
	/// The root of the outline tree, or one bookmark under it once it has a destination.
	/// </summary>
	public class PdfOutline
	{
		private readonly PdfDocument document;
		private readonly string title;

		internal PdfOutline(PdfDocument document, string title)
		{
			this.document = document;
			this.title = title;
		}

		public PdfOutline AddOutline(string title) => new PdfOutline(document, title);

		public void AddDestination(PdfDestination destination)
		{
			var writer = document.Writer;
			var action = SharpPdf.PdfAction.GotoLocalPage(destination.Page.Number, new SharpPdf.PdfDestination(SharpPdf.PdfDestination.FIT), writer);
			new SharpPdf.PdfOutline(writer.RootOutline, action, title);
		}
	}
}

namespace iText.Kernel.Pdf.Navigation
{
	public abstract class PdfDestination
	{
		internal PdfPage Page;
	}

	public class PdfExplicitDestination : PdfDestination
	{
		public static PdfExplicitDestination CreateFit(PdfPage page) => new PdfExplicitDestination { Page = page };
	}
}

namespace iText.Kernel.Pdf.Canvas
{
	/// <summary>
	/// Draws on the page that is being written.
	/// </summary>
	public class PdfCanvas
	{
		private readonly PdfDocument document;

		public PdfCanvas(PdfPage page)
		{
			document = page.Document;
		}

		private SharpPdf.PdfContentByte Content
		{
			get
			{
				document.BeginPageContent();
				return document.Writer.DirectContent;
			}
		}

		public PdfDocument GetDocument() => document;

		#region Drawing
		public PdfCanvas SetFontAndSize(PdfFont font, float size) => Do(c => c.SetFontAndSize(font.BaseFont, size));
		public PdfCanvas SetFillColor(Color color) => Do(c => c.SetColorFill(color.Value));
		public PdfCanvas SetStrokeColor(Color color) => Do(c => c.SetColorStroke(color.Value));
		public PdfCanvas SetLineWidth(float width) => Do(c => c.SetLineWidth(width));
		public PdfCanvas Rectangle(double x, double y, double width, double height) => Do(c => c.Rectangle((float)x, (float)y, (float)width, (float)height));
		public PdfCanvas MoveTo(double x, double y) => Do(c => c.MoveTo((float)x, (float)y));
		public PdfCanvas LineTo(double x, double y) => Do(c => c.LineTo((float)x, (float)y));
		public PdfCanvas Fill() => Do(c => c.Fill());
		public PdfCanvas Stroke() => Do(c => c.Stroke());
		public PdfCanvas FillStroke() => Do(c => c.FillStroke());
		public PdfCanvas EndPath() => Do(c => c.NewPath());
		public PdfCanvas BeginText() => Do(c => c.BeginText());
		public PdfCanvas MoveText(double x, double y) => Do(c => c.MoveText((float)x, (float)y));
		public PdfCanvas ShowText(string text) => Do(c => c.ShowText(text));
		public PdfCanvas EndText() => Do(c => c.EndText());
		#endregion

		private PdfCanvas Do(Action<SharpPdf.PdfContentByte> draw)
		{
			draw(Content);
			return this;
		}
	}
}
