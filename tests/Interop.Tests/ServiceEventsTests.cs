/*
 * Checks that the decoding service's object delivers its events. CreateService writes a scenario
 * file to the temp folder and puts its path in the DECODER_SCENARIO environment variable before
 * constructing the object. Each test adds plain handlers, makes calls that raise events, and polls
 * with WaitFor until the counters move. The environment variable is shared by the whole process,
 * so each creation sees the scenario written last.
 */
using System;
using System.IO;
using System.Threading;
using DecoderServiceLib;
using Xunit;

namespace Interop.Tests
{
	/// <summary>
	/// Job L1: callers create the decoding service's object and subscribe to its events through
	/// DecoderServiceLib's own _IServiceObjectEvents_EventProvider and _IServiceObjectEvents_SinkHelper.
	/// </summary>
	public class ServiceEventsTests
	{
		/// <summary>
		/// The status GetDecoderDLLStatus reports when the service is idle.
		/// </summary>
		private const int Idle = 2;

		private static ServiceObjectClass CreateService()
		{
			string folder = Path.Combine(Path.GetTempPath(), "Interop.Tests");
			Directory.CreateDirectory(folder);
			string scenario = Path.Combine(folder, "scenario.txt");
			File.WriteAllText(scenario, string.Join("\n",
				"version node 1", "version protocol 2",
				"slave Top 127.0.0.1 A03D12345",
				"timing 60 start 0.05 stop 0.05 acquire 0.05 restart 0.05",
				"log " + Path.Combine(folder, "service.log")));
			Environment.SetEnvironmentVariable("DECODER_SCENARIO", scenario);
			return new ServiceObjectClass();
		}

		private static void WaitFor(Func<bool> condition)
		{
			// Polls every 10 ms against a 20-second wall-clock limit, with no message pumping, and
			// fails the test on timeout.
			DateTime end = DateTime.UtcNow.AddSeconds(20);
			while (!condition())
			{
				Assert.True(DateTime.UtcNow < end, "timed out");
				Thread.Sleep(10);
			}
		}

		private static void WaitForIdle(IServiceObject service)
		{
			WaitFor(() => { int s; service.GetDecoderDLLStatus(out s); return s == Idle; });
		}

		private sealed class Calls
		{
			/// <summary>
			/// Interlocked increments are used because the handlers may run on another thread while
			/// the test reads Count.
			/// </summary>
			public int Count, LastValue = -1;

			public void OnProgramExit(int doReboot)
			{
				LastValue = doReboot;
				Interlocked.Increment(ref Count);
			}

			public void OnImageBufferAcquired()
			{
				Interlocked.Increment(ref Count);
			}
		}

		[Fact]
		public void EventsReachTheSubscribersThroughTheLibraryAndStopWhenUnsubscribed()
		{
			ServiceObjectClass svc = CreateService();
			IServiceObject service = (IServiceObject)svc;
			Calls acquired = new Calls(), exits = new Calls();
			svc.OnImageBufferAcquired += acquired.OnImageBufferAcquired;
			svc.OnProgramExit += exits.OnProgramExit;

			service.SetProcessingMode(2);
			WaitFor(() => acquired.Count == 1);
			service.ProgramReset();
			WaitFor(() => exits.Count == 1);
			// ProgramReset raises OnProgramExit with 1, and SystemShutdown, below, raises it with
			// 0.
			Assert.Equal(1, exits.LastValue);

			svc.OnImageBufferAcquired -= acquired.OnImageBufferAcquired;
			// Waiting for idle before and after the second acquisition means its event is raised
			// only after the handler is removed. A count that stays at 1 therefore shows the
			// removal worked.
			WaitForIdle(service);
			service.SetProcessingMode(2);
			WaitForIdle(service);
			// Events are delivered in order, so once the shutdown's exit event is in, the second
			// acquisition's event has gone by.
			service.SystemShutdown();
			WaitFor(() => exits.Count == 2);
			Assert.Equal(0, exits.LastValue);
			Assert.Equal(1, acquired.Count);
		}

		[Fact]
		public void EachAddedHandlerGetsItsOwnCallAndARemoveTakesOneMatchingHandlerAway()
		{
			ServiceObjectClass svc = CreateService();
			Calls twice = new Calls(), other = new Calls();
			svc.OnProgramExit += twice.OnProgramExit;
			// Adding the same method twice makes it get two calls per event.
			svc.OnProgramExit += twice.OnProgramExit;
			svc.OnProgramExit += other.OnProgramExit;

			svc.ProgramReset();
			WaitFor(() => other.Count == 1);
			Assert.Equal(2, twice.Count);

			// A new delegate of the same method matches the one added.
			svc.OnProgramExit -= new _IServiceObjectEvents_OnProgramExitEventHandler(twice.OnProgramExit);
			svc.ProgramReset();
			WaitFor(() => other.Count == 2);
			Assert.Equal(3, twice.Count);

			// The second removal takes the copy that is left, so twice.Count stays at 3 while
			// other keeps counting.
			svc.OnProgramExit -= twice.OnProgramExit;
			svc.ProgramReset();
			WaitFor(() => other.Count == 3);
			Assert.Equal(3, twice.Count);
		}
	}
}
