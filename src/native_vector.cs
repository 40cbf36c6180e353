using System;
using System.Runtime.InteropServices;

namespace uBenchmark
{
	/// <summary>
	/// The runs of one preset in unmanaged memory: _runs holds the 64-bit address of each of the
	/// _size runs. Filled by native_vector.add_run and released by native_vector.free.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct benchmarks_results
	{
		public long*			_runs;
		public ulong			_size;
	}

	/// <summary>
	/// One run: its totals in microseconds, padding, and at byte offset 32 the vector of its frame
	/// times, a pointer followed by the sample count.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 48)]
	public unsafe struct run_result
	{
		[FieldOffset(0)]	public uint		_total_time;
		[FieldOffset(4)]	public uint		_shortest_frame;
		[FieldOffset(8)]	public uint		_longest_frame;
		[FieldOffset(32)]	public uint*	_frames;
		[FieldOffset(40)]	public ulong	_frames_size;
	}

	public static unsafe class native_vector
	{
		public static ulong results_size(benchmarks_results* br)
		{
			return br->_size;
		}

		/// <summary>
		/// Points at the slot that holds the address of run index.
		/// </summary>
		public static long* results_at(benchmarks_results* br, ulong index)
		{
			return br->_runs + index;
		}

		/// <summary>
		/// frames is the address of a run's frame-time vector, 32 bytes into the run.
		/// </summary>
		public static ulong frames_size(long frames)
		{
			return ((run_result*)(frames - 32L))->_frames_size;
		}

		public static uint* frames_at(long frames, ulong index)
		{
			return ((run_result*)(frames - 32L))->_frames + index;
		}

		/// <summary>
		/// Appends a run with a copy of its frame times and their totals.
		/// </summary>
		public static void add_run(benchmarks_results* br, uint[] frame_times)
		{
			run_result* run = (run_result*)Marshal.AllocHGlobal(sizeof(run_result));
			*run = new run_result();
			run->_frames = (uint*)Marshal.AllocHGlobal(frame_times.Length * sizeof(uint));
			run->_frames_size = (ulong)frame_times.Length;
			run->_shortest_frame = uint.MaxValue;
			for (int i = 0; i < frame_times.Length; i++)
			{
				run->_frames[i] = frame_times[i];
				run->_total_time += frame_times[i];
				run->_shortest_frame = Math.Min(run->_shortest_frame, frame_times[i]);
				run->_longest_frame = Math.Max(run->_longest_frame, frame_times[i]);
			}
			IntPtr runs_size = (IntPtr)((long)(br->_size + 1) * sizeof(long));
			br->_runs = (long*)(br->_size == 0 ? Marshal.AllocHGlobal(runs_size) : Marshal.ReAllocHGlobal((IntPtr)br->_runs, runs_size));
			br->_runs[br->_size] = (long)run;
			br->_size++;
		}

		public static void free(benchmarks_results* br)
		{
			for (ulong i = 0; i < br->_size; i++)
			{
				run_result* run = (run_result*)br->_runs[i];
				Marshal.FreeHGlobal((IntPtr)run->_frames);
				Marshal.FreeHGlobal((IntPtr)run);
			}
			Marshal.FreeHGlobal((IntPtr)br->_runs);
			*br = new benchmarks_results();
		}
	}
}
