/*
 * Runs the Windows Forms message loop with the benchmark window as its main form.
 */
using System;
using System.Windows.Forms;

namespace uBenchmark
{
	static class program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new benchmark_window());
		}
	}
}
