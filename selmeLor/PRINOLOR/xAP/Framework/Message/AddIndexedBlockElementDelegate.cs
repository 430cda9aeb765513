namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// Copies one indexed element (index and value) into a message block.
	/// </summary>
	public delegate void AddIndexedBlockElementDelegate( int index, string value );
}
