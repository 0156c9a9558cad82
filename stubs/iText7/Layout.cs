// Stands in for iText 7 (iText.Layout, iText.IO.Image): the document flow, its elements and styles,
// handed on to iTextSharp.LGPLv2.Core.
using iText.IO.Image;
using iText.Kernel.Colors;
using iText.Kernel.Font;
using iText.Kernel.Pdf;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;
using System.Collections.Generic;
using System.Linq;
using Sharp = iTextSharp.text;
using SharpPdf = iTextSharp.text.pdf;

namespace iText.Layout
{
	/// <summary>
	/// Text properties; those that an element sets itself win over those of a style or of the
	/// document.
	/// </summary>
	public abstract class ElementPropertyContainer<T> where T : ElementPropertyContainer<T>
	{
		#region Internal
		internal PdfFont font;
		internal float? fontSize;
		internal Color fontColor;
		internal TextAlignment? textAlignment;
		#endregion

		#region Public Methods
		public T SetFont(PdfFont font)
		{
			this.font = font;
			return (T)this;
		}

		public T SetFontSize(float fontSize)
		{
			this.fontSize = fontSize;
			return (T)this;
		}

		public T SetFontColor(Color fontColor)
		{
			this.fontColor = fontColor;
			return (T)this;
		}

		public T SetTextAlignment(TextAlignment? textAlignment)
		{
			this.textAlignment = textAlignment;
			return (T)this;
		}
		#endregion

		internal Sharp.Font GetSharpFont(PdfFont inherited)
		{
			// Only the font is passed down from the document, table and cell; size and colour are
			// not. With no font set anywhere, this line throws, whereas iText 7 inherits all three
			// and falls back to Helvetica.
			return new Sharp.Font((font ?? inherited).BaseFont, fontSize ?? 12, Sharp.Font.NORMAL, (fontColor ?? ColorConstants.BLACK).Value);
		}
	}

	public class Style : ElementPropertyContainer<Style>
	{
	}

	public class Document : ElementPropertyContainer<Document>
	{
		private readonly PdfDocument pdfDocument;

		public Document(PdfDocument pdfDoc)
		{
			pdfDocument = pdfDoc;
			pdfDoc.Open();
		}

		public PdfDocument GetPdfDocument() => pdfDocument;

		public Document Add(IBlockElement element) => AddToPage((ISharpElement)element);

		public Document Add(Image image) => AddToPage(image);

		/// <summary>
		/// What follows goes on a new page; a page that stays empty is left out of the file.
		/// </summary>
		public Document Add(AreaBreak areaBreak)
		{
			pdfDocument.Document.NewPage();
			return this;
		}

		public Document ShowTextAligned(Paragraph p, float x, float y, TextAlignment? textAlign)
		{
			pdfDocument.BeginPageContent();
			SharpPdf.ColumnText.ShowTextAligned(pdfDocument.Writer.DirectContent, (int)(textAlign ?? TextAlignment.LEFT),
				new Sharp.Phrase(p.Text, p.GetSharpFont(font)), x, y, 0);
			return this;
		}

		public void Close() => pdfDocument.Close();

		private Document AddToPage(ISharpElement element)
		{
			pdfDocument.BeginPageContent();
			pdfDocument.Document.Add(element.ToSharp(font));
			return this;
		}
	}
}

namespace iText.Layout.Element
{
	public interface IBlockElement
	{
	}

	internal interface ISharpElement
	{
		Sharp.IElement ToSharp(PdfFont inherited);
	}

	public abstract class AbstractElement<T> : ElementPropertyContainer<T> where T : AbstractElement<T>
	{
		internal float marginTop;
		internal float marginBottom;

		public T AddStyle(Style style)
		{
			// The style's values are copied now, so a later change to the style is not seen,
			// unlike iText 7, which reads its styles at layout.
			font ??= style.font;
			fontSize ??= style.fontSize;
			fontColor ??= style.fontColor;
			textAlignment ??= style.textAlignment;
			return (T)this;
		}

		public T SetMarginTop(float value)
		{
			marginTop = value;
			return (T)this;
		}

		public T SetMarginBottom(float value)
		{
			marginBottom = value;
			return (T)this;
		}
	}

	public class Paragraph : AbstractElement<Paragraph>, IBlockElement, ISharpElement
	{
		internal readonly string Text;

		public Paragraph(string text)
		{
			Text = text;
		}

		Sharp.IElement ISharpElement.ToSharp(PdfFont inherited)
		{
			return new Sharp.Paragraph(Text, GetSharpFont(inherited))
			{
				Alignment = (int)(textAlignment ?? TextAlignment.LEFT),
				SpacingBefore = marginTop,
				SpacingAfter = marginBottom
			};
		}
	}

	public class Table : AbstractElement<Table>, IBlockElement, ISharpElement
	{
		private readonly float[] columnWidths;
		private readonly List<Cell> cells = new List<Cell>();
		private bool useAllAvailableWidth;

		public Table(int numColumns) : this(Enumerable.Repeat(1f, numColumns).ToArray())
		{
		}

		public Table(float[] pointColumnWidths)
		{
			// iTextSharp reads these as relative widths, so only their ratios count; iText 7 takes
			// them as points.
			columnWidths = pointColumnWidths;
		}

		public Table UseAllAvailableWidth()
		{
			useAllAvailableWidth = true;
			return this;
		}

		public Table AddCell(Cell cell)
		{
			cells.Add(cell);
			return this;
		}

		Sharp.IElement ISharpElement.ToSharp(PdfFont inherited)
		{
			var table = new SharpPdf.PdfPTable(columnWidths);
			// Otherwise iTextSharp's default of 80 % of the width applies.
			if (useAllAvailableWidth)
			{
				table.WidthPercentage = 100;
			}
			foreach (var cell in cells)
			{
				table.AddCell(cell.ToSharp(font ?? inherited));
			}
			return table;
		}
	}

	public class Cell : AbstractElement<Cell>, IBlockElement
	{
		private readonly List<IBlockElement> content = new List<IBlockElement>();
		private bool noBorder;

		public Cell SetBorder(Border border)
		{
			// Any border other than NO_BORDER is ignored and iTextSharp's default border stays,
			// where iText 7 draws the given one.
			noBorder = border == Border.NO_BORDER;
			return this;
		}

		public Cell Add(IBlockElement element)
		{
			content.Add(element);
			return this;
		}

		internal SharpPdf.PdfPCell ToSharp(PdfFont inherited)
		{
			var cell = new SharpPdf.PdfPCell();
			if (noBorder)
			{
				cell.Border = Sharp.Rectangle.NO_BORDER;
			}
			foreach (ISharpElement element in content)
			{
				cell.AddElement(element.ToSharp(font ?? inherited));
			}
			return cell;
		}
	}

	public class Image : AbstractElement<Image>, ISharpElement
	{
		private readonly ImageData imageData;
		private float horizontalScaling = 1;
		private float verticalScaling = 1;
		private float? height;
		private HorizontalAlignment? horizontalAlignment;

		public Image(ImageData img)
		{
			imageData = img;
		}

		public Image Scale(float horizontalScaling, float verticalScaling)
		{
			this.horizontalScaling = horizontalScaling;
			this.verticalScaling = verticalScaling;
			return this;
		}

		/// <summary>
		/// The width follows the height, so that the image keeps its proportions; the scaling then
		/// applies to both, as in iText 7.
		/// </summary>
		public Image SetHeight(float height)
		{
			this.height = height;
			return this;
		}

		public Image SetHorizontalAlignment(HorizontalAlignment? horizontalAlignment)
		{
			this.horizontalAlignment = horizontalAlignment;
			return this;
		}

		Sharp.IElement ISharpElement.ToSharp(PdfFont inherited)
		{
			var image = imageData.SharpImage;
			var width = height.HasValue ? image.Width * height.Value / image.Height : image.Width;
			image.ScaleAbsolute(width * horizontalScaling, (height ?? image.Height) * verticalScaling);
			// A borderless one-cell table keeps the margins, which iTextSharp drops for an image at
			// the top of a page.
			var table = new SharpPdf.PdfPTable(1) { WidthPercentage = 100 };
			table.AddCell(new SharpPdf.PdfPCell(image, false)
			{
				Border = Sharp.Rectangle.NO_BORDER,
				PaddingTop = marginTop,
				PaddingBottom = marginBottom,
				HorizontalAlignment = (int)(horizontalAlignment ?? HorizontalAlignment.LEFT)
			});
			return table;
		}
	}

	public class AreaBreak
	{
		/// <summary>
		/// The type is ignored: every break starts a new page.
		/// </summary>
		public AreaBreak(AreaBreakType? areaBreakType)
		{
		}
	}
}

namespace iText.Layout.Borders
{
	public abstract class Border
	{
		public static readonly Border NO_BORDER = null;
	}
}

namespace iText.Layout.Properties
{
	// The values stand in the order of iTextSharp's alignment numbers.
	public enum TextAlignment
	{
		LEFT,
		CENTER,
		RIGHT
	}

	public enum HorizontalAlignment
	{
		LEFT,
		CENTER,
		RIGHT
	}

	public enum AreaBreakType
	{
		NEXT_PAGE
	}
}

namespace iText.IO.Image
{
	public class ImageData
	{
		internal readonly Sharp.Image SharpImage;

		internal ImageData(Sharp.Image image)
		{
			SharpImage = image;
		}
	}

	public static class ImageDataFactory
	{
		public static ImageData Create(string filename) => new ImageData(Sharp.Image.GetInstance(filename));
	}
}
