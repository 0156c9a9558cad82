// Stands in for iText 7 (iText.Kernel): colours, fonts, geometry and page events, handed on to
// iTextSharp.LGPLv2.Core.
using Sharp = iTextSharp.text;
using SharpPdf = iTextSharp.text.pdf;

namespace iText.Kernel.Colors
{
	public class Color
	{
		internal readonly Sharp.BaseColor Value;

		internal Color(Sharp.BaseColor value)
		{
			Value = value;
		}
	}

	public class DeviceRgb : Color
	{
		public DeviceRgb(int r, int g, int b) : base(new Sharp.BaseColor(r, g, b))
		{
		}
	}

	public static class ColorConstants
	{
		public static readonly Color BLACK = new DeviceRgb(0, 0, 0);
	}
}

namespace iText.Kernel.Font
{
	public class PdfFont
	{
		internal readonly SharpPdf.BaseFont BaseFont;

		internal PdfFont(SharpPdf.BaseFont baseFont)
		{
			BaseFont = baseFont;
		}
	}

	public static class PdfFontFactory
	{
		public enum EmbeddingStrategy
		{
			FORCE_EMBEDDED,
			PREFER_EMBEDDED
		}

		/// <summary>
		/// Both strategies embed the font where that is possible; the standard fonts, such as
		/// Helvetica, are never embedded.
		/// </summary>
		public static PdfFont CreateFont(string fontProgram, string encoding, EmbeddingStrategy embeddingStrategy)
		{
			return new PdfFont(SharpPdf.BaseFont.CreateFont(fontProgram, encoding, SharpPdf.BaseFont.EMBEDDED));
		}
	}
}

namespace iText.Kernel.Geom
{
	public class Rectangle
	{
		private readonly float x, y, width, height;

		public Rectangle(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float GetX() => x;
		public float GetY() => y;
		public float GetLeft() => x;
		public float GetRight() => x + width;
		public float GetTop() => y + height;
		public float GetBottom() => y;
		public float GetWidth() => width;
		public float GetHeight() => height;
	}

	public class PageSize : Rectangle
	{
		public static readonly PageSize A4 = new PageSize(595, 842);

		public PageSize(float width, float height) : base(0, 0, width, height)
		{
		}
	}
}

namespace iText.Kernel.Events
{
	public class Event
	{
	}

	public class PdfDocumentEvent : Event
	{
		public const string START_PAGE = "StartPdfPage";
	}

	public interface IEventHandler
	{
		void HandleEvent(Event @event);
	}
}

// BrineMex names these namespaces in using directives and uses nothing from them. Another assembly
// sees a namespace only through a type in it, so each holds one empty internal class.
namespace iText.Kernel.Pdf.Action
{
	internal static class NamespaceMarker
	{
	}
}

namespace iText.Kernel.Pdf.Extgstate
{
	internal static class NamespaceMarker
	{
	}
}

namespace iText.Kernel.Utils
{
	internal static class NamespaceMarker
	{
	}
}

namespace iText.Layout.Font
{
	internal static class NamespaceMarker
	{
	}
}
