using iText.Kernel.Pdf.Navigation;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;

namespace BrineMex
{
	/// <summary>
	/// One part of the report: it adds its pages to the document and knows how many they are.
	/// </summary>
	abstract class PagesCreatorBase
	{
		#region Public Props
		public Style StyleBase { get; set; }
		#endregion

		#region Public Methods
		public abstract void AddPages(Document document);
		public abstract int GetPagesCount();
		#endregion

		#region Protected Methods
		/// <summary>
		/// Writes the text at the foot of the current page, below the document's margin.
		/// </summary>
		protected void AddFooter(Document document, string text, TextAlignment alignment)
		{
			var page = document.GetPdfDocument().GetDefaultPageSize();
			var margin = 36;
			var x = alignment == TextAlignment.LEFT ? page.GetLeft() + margin
				: alignment == TextAlignment.RIGHT ? page.GetRight() - margin
				: page.GetLeft() + page.GetWidth() / 2;
			document.ShowTextAligned(new Paragraph(text).AddStyle(StyleBase), x, page.GetBottom() + 20, alignment);
		}

		/// <summary>
		/// Adds a bookmark that opens the page being written.
		/// </summary>
		protected void MakeBookmarkOnCurrentPage(string title, Document document)
		{
			var pdfDocument = document.GetPdfDocument();
			pdfDocument.GetOutlines(false).AddOutline(title)
				.AddDestination(PdfExplicitDestination.CreateFit(pdfDocument.GetLastPage()));
		}
		#endregion
	}
}
