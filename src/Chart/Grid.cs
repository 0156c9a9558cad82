using iText.Kernel.Colors;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;

namespace BrineMex.Chart
{
	/// <summary>
	/// The frame of an area with VCount rows along time and a column between each two of the
	/// three scale labels.
	/// </summary>
	class Grid
	{
		#region Public Props
		public Color Color { get; set; } = new DeviceRgb(150, 150, 150);
		public int VCount { get; set; } = 16;
		#endregion

		public void Draw(PdfCanvas canvas, Rectangle rectangle)
		{
			var columnsCount = 2;
			canvas.SetStrokeColor(Color).SetLineWidth(0.3f)
				.Rectangle(rectangle.GetX(), rectangle.GetY(), rectangle.GetWidth(), rectangle.GetHeight());
			for (int i = 1; i < VCount; i++)
			{
				var y = rectangle.GetTop() - rectangle.GetHeight() * i / VCount;
				canvas.MoveTo(rectangle.GetLeft(), y).LineTo(rectangle.GetRight(), y);
			}
			for (int i = 1; i < columnsCount; i++)
			{
				var x = rectangle.GetLeft() + rectangle.GetWidth() * i / columnsCount;
				canvas.MoveTo(x, rectangle.GetBottom()).LineTo(x, rectangle.GetTop());
			}
			canvas.Stroke();
		}
	}
}
