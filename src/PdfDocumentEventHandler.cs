using iText.Kernel.Events;
using System;

namespace BrineMex
{
	/// <summary>
	/// Reports progress as each page starts: the share of TotalPagesCount started so far, scaled to
	/// 0..98, since 98 is where saving starts.
	/// </summary>
	class PdfDocumentEventHandler : IEventHandler
	{
		#region Private Fields
		private readonly Action<float, string> onProgress;
		private int startedPagesCount;
		#endregion

		#region Public Props
		public int TotalPagesCount { get; set; }
		#endregion

		#region Constructor
		public PdfDocumentEventHandler(Action<float, string> onProgress)
		{
			this.onProgress = onProgress;
		}
		#endregion

		public void HandleEvent(Event @event)
		{
			startedPagesCount++;
			onProgress(Math.Min(98f, 98f * startedPagesCount / TotalPagesCount),
				$"Формируется страница {startedPagesCount} из {TotalPagesCount}");
		}
	}
}
