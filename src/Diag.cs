using System;
using System.Diagnostics;

namespace com.garlabex.xbinder.runtime
{
	/// <summary>
	/// Diagnostic output of the runtime. It goes to System.Diagnostics.Trace, so nothing shows
	/// unless a trace listener is attached.
	/// </summary>
	public class Diag
	{
		private static readonly Diag diag = new Diag();

		private Diag()
		{
		}

		public static Diag instance()
		{
			return diag;
		}

		public virtual void print(String text)
		{
			Trace.Write(text);
		}

		public virtual void println(String text)
		{
			Trace.WriteLine(text);
		}
	}
}
