// Small replacement for the Loom threading helper, written from the game's call: it runs an
// action on a worker thread.
using System;
using System.Threading;

public class Loom
{
	public static void RunAsync(Action action)
	{
		Thread worker = new Thread(new ThreadStart(action));
		worker.IsBackground = true;
		worker.Start();
	}
}
