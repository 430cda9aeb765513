using System;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// An event that knows when it happened.
	/// </summary>
	public interface IxAPTimestampedEvent
	{
		DateTime TimeStamp { get; }
	}
}
