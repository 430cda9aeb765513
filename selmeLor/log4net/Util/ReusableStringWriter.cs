using System;
using System.IO;
using System.Text;

namespace log4net.Util
{
	/// <summary>
	/// StringWriter that can be reused
	/// </summary>
	/// <remarks>
	/// <para>
	/// Extends the .NET framework <see cref="StringWriter"/> 
	/// to allow the underlying <see cref="StringBuilder"/> to be reused.
	/// </para>
	/// <para>
	/// The .NET StringWriter uses a <see cref="StringBuilder"/> to build
	/// the string output. Unfortunatley the <see cref="StringBuilder"/> cannot
	/// be reused. This string writer extends <see cref="StringWriter"/> and
	/// allows the existing <see cref="StringBuilder"/> to be replaced with
	/// a new <see cref="StringBuilder"/>.
	/// </para>
	/// </remarks>
	public class ReusableStringWriter : StringWriter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ReusableStringWriter" /> class
		/// with the specified format control.
		/// </summary>
		/// <param name="formatProvider">An <see cref="IFormatProvider"/> object that controls formatting. </param>
		/// <remarks>
		/// Initializes a new instance of the <see cref="ReusableStringWriter" /> class
		/// with the specified format control.
		/// </remarks>		
		public ReusableStringWriter(IFormatProvider formatProvider) : base(formatProvider)
		{
		}

		/// <summary>
		/// Allows the <see cref="ReusableStringWriter"/> to be reused
		/// </summary>
		/// <param name="disposing">
		/// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing) 
		{
			// Do not call base as this would close the internal StringBuilder!
		}

		/// <summary>
		/// Reset this string writer so that it can be reused.
		/// </summary>
		/// <param name="maxCapacity">the maximum capacity to allow</param>
		/// <param name="defaultSize">the default capacity</param>
		/// <remarks>
		/// <para>
		/// The internal <see cref="StringBuilder"/> is cleared and its capacity
		/// is reduced to <paramref name="defaultSize"/> if it is greater than
		/// <paramref name="maxCapacity"/>.
		/// </para>
		/// </remarks>
		public void Reset(int maxCapacity, int defaultSize) 
		{
			StringBuilder sb = this.GetStringBuilder();
			// Setting Length to zero clears the content but keeps the allocated buffer. It must
			// come before the capacity change, because Capacity cannot be set below Length.
			sb.Length = 0;

			// The buffer shrinks only when it has grown past maxCapacity. For example, with
			// maxCapacity 1024 and defaultSize 256, a 4096-char buffer drops to 256 and a 512-char
			// one stays.
			if (sb.Capacity > maxCapacity) 
			{
				sb.Capacity = defaultSize;
			}
		}
	}
}
