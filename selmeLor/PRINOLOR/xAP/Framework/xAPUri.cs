using System ;

namespace PRINOLOR.xAP.Framework
{
	/// <summary>
	///		The xAP Uri class
	/// </summary>
	/// <remarks>
	///		Just like a .NET System.Uri class, except knows how to take account of the apostrophe display character when unescaping
	/// </remarks>
	public class xAPUri : Uri
	{
		/// <summary>
		/// Private, because the only instance is the one UnescapeString builds to reach the
		/// protected instance method Unescape.
		/// </summary>
		private xAPUri(string text)
			: base(text)
		{
		}

		/// <summary>
		///		Thunk to the .NET implementation of the escape URI method using xAP semantics
		/// </summary>
		/// <remarks>
		///		Escapes the text using the .NET implementation
		/// </remarks>
		public static string EscapeString(string text)
		{
			// Escaping does no apostrophe handling; only the unescape side maps the display
			// character back.
			return Uri.EscapeString(text) ;
		}

		/// <summary>
		///		Unespcape a string taking into account that the apostrophe display character is in fact, different to the physical character
		/// </summary>
		/// <remarks>
		///		We are assuming there is no visual difference in the apostrophe character in the presentation layer. Because we are escaping it, it comes out with a different character code.
		/// </remarks>
		private string Unescape(string path)
		{
			// Delegates to the base unescaping with no change of its own.
			return base.Unescape(path) ;
		}

		/// <summary>
		///		Thunk to the .NET implementation of the escape URI method using xAP semantics
		/// </summary>
		public static string UnescapeString(string path)
		{
			// This is necessary to invoke the *thunk* method

			xAPUri uri = new xAPUri("http://www.uri-base.example/") ;

			// Do the unescaping

			string s = uri.Unescape(path) ;

			// Fix up the apostrophe

			s = s.Replace('´', '\'') ;

			// After base unescaping, the acute accent '´' has been turned into the plain
			// apostrophe, so the caller gets the physical character.
			return s ;
		}
	}
}
