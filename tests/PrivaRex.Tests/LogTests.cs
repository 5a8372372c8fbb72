/*
 * Subscribes two handlers to the static Log.OnLogMessage, writes one message and checks that both
 * handlers fire and that the text carries time, sender and message in a fixed layout.
 */
using System;
using System.Threading;
using Xunit;

namespace PrivaRex.Tests
{
    public class LogTests
    {
        [Fact]
        public void WriteRaisesOnLogMessageWithTimeSenderAndMessage()
        {
            string received = null;
            var arrived = new ManualResetEventSlim();
            Log.LogMessageDelegate handler = msg =>
            {
                // Log is static and shared, so other messages may reach this handler; the filter
                // keeps only this test's line.
                if (msg.Contains("LogTests"))
                {
                    received = msg;
                    arrived.Set();
                }
            };
            var alsoArrived = new ManualResetEventSlim();
            Log.LogMessageDelegate second = msg => alsoArrived.Set();
            Log.Log.OnLogMessage += handler;
            Log.Log.OnLogMessage += second;
            try
            {
                Log.Log.Write("LogTests", "hello");
                Assert.True(arrived.Wait(TimeSpan.FromSeconds(5)));
                Assert.True(alsoArrived.Wait(TimeSpan.FromSeconds(5)));
                // Expected form: a date, a time with milliseconds, then Sender: 'LogTests' =>
                // hello.
                Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d\.\d{3}: Sender: 'LogTests' => hello$", received);
            }
            finally
            {
                // The event is static, so the handlers are removed even on failure to keep them
                // out of later tests.
                Log.Log.OnLogMessage -= handler;
                Log.Log.OnLogMessage -= second;
            }
        }
    }
}
