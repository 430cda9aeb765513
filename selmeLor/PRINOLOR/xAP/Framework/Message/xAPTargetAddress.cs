using System;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// The target of a header, which may hold the wildcards '*' and '>'.
	/// </summary>
	[Serializable]
	public class xAPTargetAddress : xAPAddressBase
	{
		public xAPTargetAddress( string target )
			: base( target )
		{
		}

		public xAPTargetAddress( xAPAddressBase rhs )
			: base( rhs )
		{
		}

		protected override bool WildcardsAllowed
		{
			get { return true; }
		}

		public override object Clone()
		{
			return new xAPTargetAddress( this );
		}
	}
}
