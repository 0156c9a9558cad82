/*
 * One dated message with its text, user and category.
 */
using System;

namespace BrineMex.Model
{
	public class MessageReport
	{
		public int Id { get; set; }
		public DateTime Date { get; set; }
		public string Text { get; set; }
		public string User { get; set; }
		public string Category { get; set; }
	}
}
