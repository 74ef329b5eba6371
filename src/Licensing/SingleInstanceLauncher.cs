/*
 * Enforces a single running instance with a named mutex. A two-argument call with the bN value
 * goes to DiagnosticRunner instead. A later instance with the bO flag waits up to 20 seconds for
 * the mutex. Otherwise it exits, signalling the running instance through a named event unless a
 * flag is present. Only the mutex owner initializes and runs MainForm.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Licensing;

internal static class SingleInstanceLauncher
{
	[STAThread]
	private static int Main(string[] args)
	{
		if (args.Length == 2 && args[0] == Resources.Messages.bN())
		{
			return DiagnosticRunner.Run(args[1]);
		}
		Mutex mutex = new Mutex(initiallyOwned: true, Resources.Messages.bn(), out var createdNew);
		try
		{
			if (!createdNew && args.Contains(Resources.Messages.bO(), StringComparer.OrdinalIgnoreCase))
			{
				try
				{
					// True means the earlier instance released the mutex in time, so this process
					// becomes the owner.
					createdNew = mutex.WaitOne(TimeSpan.FromSeconds(20.0));
				}
				catch (AbandonedMutexException)
				{
					// An abandoned mutex is still acquired by the waiting thread, so it counts as
					// ownership.
					createdNew = true;
				}
			}
			bool startupLogs = args.Contains(Resources.Messages.bo(), StringComparer.OrdinalIgnoreCase);
			if (!createdNew)
			{
				if (startupLogs || args.Contains(Resources.Messages.bO(), StringComparer.OrdinalIgnoreCase))
				{
					// With either flag, a duplicate exits without signalling the running instance.
					return 0;
				}
				try
				{
					using EventWaitHandle showSignal = EventWaitHandle.OpenExisting(Resources.Messages.aq());
					showSignal.Set();
				}
				catch
				{
					// Reached when the named event cannot be opened or set.
					MessageBox.Show(Resources.Messages.bP(), Resources.Messages.aj(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				return 0;
			}
			AppStartup.Initialize();
			Application.Run(new MainForm(startupLogs, args.Contains(Resources.Messages.bO(), StringComparer.OrdinalIgnoreCase)));
			return 0;
		}
		finally
		{
			mutex?.Dispose();
		}
	}
}
