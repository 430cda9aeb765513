/*
 * Decides, per xAP message, whether it matches a filter. Subclasses override DoMatch and
 * DoNotMatch, and the Match and Filter properties hand those methods out as MessageFilterDelegate
 * values. ClassRegexFilter tests the header's class full name against a case-insensitive regex.
 */
using System;
using System.Text.RegularExpressions;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Applications.Viewer
{
	public abstract class MessageFilter
	{
		public virtual bool IsValid { get { return true; } }
		public virtual bool DoMatch(xAPMessage msg) { return true; }
		/// <summary>
		/// Goes through Match rather than calling DoMatch directly, so it negates whatever Match
		/// returns; in the base class that makes it false.
		/// </summary>
		public virtual bool DoNotMatch(xAPMessage msg) { return !Match(msg); }

		public virtual MessageFilterDelegate Match { get { return DoMatch; } }
		public virtual MessageFilterDelegate Filter { get { return DoNotMatch; } }
	}

	public class IdentityFilter : MessageFilter
	{
		public override bool DoMatch(xAPMessage msg) { return true; }
		public override bool DoNotMatch(xAPMessage msg) { return true; }
	}

	public class ClassRegexFilter : MessageFilter
	{
		protected Regex m_regex;

		public ClassRegexFilter(Regex r) { m_regex = r; }
		public override bool IsValid { get { return m_regex != null; } }

		/// <summary>
		/// An invalid pattern leaves m_regex null, so IsValid becomes false and both DoMatch and
		/// DoNotMatch return true for every message.
		/// </summary>
		public ClassRegexFilter(string s)
		{
			try
			{ m_regex = new Regex(s, RegexOptions.IgnoreCase | RegexOptions.Compiled); }
			catch (System.ArgumentException) { m_regex = null; }
		}

		/// <summary>
		/// Regex.Match finds the pattern anywhere in the name unless the pattern is anchored.
		/// </summary>
		public override bool DoMatch(xAPMessage msg) { return m_regex == null || m_regex.Match(((xAPMultiComponentValue)msg.Header.Class).FullName).Success; }
		public override bool DoNotMatch(xAPMessage msg) { return m_regex == null || !m_regex.Match(((xAPMultiComponentValue)msg.Header.Class).FullName).Success; }
	}
}
