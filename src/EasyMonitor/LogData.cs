using System;

namespace EasyMonitor
{
	/// <summary>
	/// One row of the log grid: the bytes written (Sent), their echo from the bus (Message) and the
	/// answer that followed it.
	/// </summary>
	public class LogData
	{
		public DateTime Time { get; set; }
		public string Sent { get; set; }
		public string Message { get; set; }
		public string Answer { get; set; }
	}
}
