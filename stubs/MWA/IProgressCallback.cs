// Small replacement of the outside MWA progress library: holds only the members this project calls.
namespace MWA.Progress
{
	/// <summary>
	/// Told by a long-running job when it has finished.
	/// </summary>
	public interface IProgressCallback
	{
		void End();
	}
}
