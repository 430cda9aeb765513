using System;

namespace PRINOLOR.Utilities
{
	/// <summary>
	/// Implemented by objects that run a worker which can be started, suspended, resumed and
	/// aborted.
	/// </summary>
	public interface IResumable
	{
		void Start();
		void Suspend();
		void Resume();
		void Abort();
		void Abort( object stateInfo );
	}
}
