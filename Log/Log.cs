/*
 * Builds log lines with a millisecond timestamp, a quoted sender and optionally a quoted device,
 * then passes each line to the private write. That method writes and flushes the line to Out when
 * Out is set, and raises OnLogMessage asynchronously for each handler. The exception overloads put
 * the message and stack trace into the text and reuse the plain overloads.
 */
using System;
using System.IO;

namespace Log
{
	public delegate void LogMessageDelegate(string msg);
	
	public static class Log
	{
		public static TextWriter Out { get; private set; }
		public static event LogMessageDelegate OnLogMessage;

		/// <summary>
		/// The line reads "timestamp: Sender: 'name' =&gt; message", with the day before the month
		/// in the timestamp.
		/// </summary>
		public static void Write(string sender, string message)
		{
			write (
				String.Format("{0}: {1} => {2}", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss.fff"), SenderFormat(sender), message)
			);
		}
		
		public static void Write(object device, string sender, string message)
		{
			write (
				String.Format("{0}: {1}, {2} => {3}", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss.fff"), DeviceFormat(device), SenderFormat(sender), message)
			);
		}
		
		/// <summary>
		/// A null device throws at device.ToString(). The resulting string goes to the
		/// object-device overload.
		/// </summary>
		public static void Write(string sender, object device, Exception ex)
		{
			Write(
				device.ToString (), sender, String.Format("Exception details:{0}{1}", Environment.NewLine, ExceptionFormat(ex))
			);
		}
		
		public static void Write(string sender, Exception ex)
		{
			Write (
				sender, String.Format("Exception details:{0}{1}", Environment.NewLine, ExceptionFormat(ex))
			);
		}
		
		private static void write(string message)
		{
			// Flushing after every line means each entry reaches the writer at once instead of
			// waiting in a buffer.
			if (Out != null) {
				Out.WriteLine (message);
				Out.Flush ();
			}
			
			// Each handler is invoked on its own, since BeginInvoke takes a single target.
			if (OnLogMessage != null)
				foreach (LogMessageDelegate handler in OnLogMessage.GetInvocationList ())
					handler.BeginInvoke (message, null, null);
		}
		
		private static string ExceptionFormat(Exception ex)
		{
			// The format ends with a newline, so the stack trace closes the entry.
			return String.Format ("Message: {0}{1}{2}{1}", ex.Message, Environment.NewLine, ex.StackTrace);
		}
		
		private static string SenderFormat(string sender)
		{
			return String.Format ("Sender: '{0}'", sender);
		}
		
		private static string DeviceFormat(object device)
		{
			return String.Format ("Device: '{0}'", device);
		}
	}
}
