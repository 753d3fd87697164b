using System;

namespace mlw_sample
{
	/// <summary>
	/// Starts the sample: SaveTo's fifteen values in its own order, then the output file name.
	/// </summary>
	public class Program
	{
		/// <summary>
		/// Returns 0 when the order was saved, 1 when not.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			bool tmpSaved = new PurchaseOrderRtf().SaveTo(args[0], args[1], args[2], args[3], args[4],
				args[5], args[6], args[7], args[8], args[9], args[10],
				int.Parse(args[11]), int.Parse(args[12]), int.Parse(args[13]), int.Parse(args[14]), args[15]);
			return tmpSaved ? 0 : 1;
		}
	}
}
