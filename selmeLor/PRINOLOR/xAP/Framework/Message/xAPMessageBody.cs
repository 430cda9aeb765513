/*
 * Holds an ordered list of xAP message blocks and provides lookup, editing, comparison, cloning
 * and text formatting over it. Blocks enter through AddMessageBlock, which the constructors and
 * Add also use. When UniqueBlockNames is set, it gives clashing blocks an index from
 * NextBlockNumber so that blocks sharing a base name are told apart by number. Insert and the int
 * indexer store blocks without that step. Lookups scan the list in insertion order, and
 * single-block lookups return the first match. ToString joins each block's own formatted text
 * using the line settings from xAPMessageFormatInfo.
 */
using PRINOLOR.Utilities;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// Insert, RemoveAt, IndexOf and the other list-style members are ordinary public methods here;
	/// the declared interfaces do not include IList.
	/// </summary>
	[Serializable]
	public class xAPMessageBody: IComparable, ICloneable, IEnumerable, IIsValid, IFormattable
	{
		/// <summary>
		/// Read only by AddMessageBlock, so changing it affects later additions and never renumbers
		/// blocks already stored. The copy constructor does not copy it, so copies and clones start
		/// with it off.
		/// </summary>
		private bool m_unique_block_names = false;
		/// <summary>
		/// Insertion order matters: lookups return the first matching block, and ToString emits
		/// blocks in this order.
		/// </summary>
		private List<xAPMessageBlock> m_blocks = new List<xAPMessageBlock>();

		public xAPMessageBody()
		{
		}

		public xAPMessageBody( xAPMessageBlock rhs )
		{
            if (rhs == null)
			{
				throw( new ArgumentNullException("rhs") );
			}
			if (! rhs.IsValid())
			{
				throw( new ArgumentException( "Invalid message block to be added to new body", "rhs") );
			}

			// Stores a clone rather than the caller's instance, so later index assignment works on
			// the stored copy.
			AddMessageBlock( (xAPMessageBlock)rhs.Clone() );
		}


		public xAPMessageBody( xAPMessageBody rhs )
		{
            if (rhs == null)
			{
				throw( new ArgumentNullException("rhs") );
			}
			if (! rhs.IsValid())
			{
				throw( new ArgumentException( "Invalid message body to be copied to new body", "rhs") );
			}

			// UniqueBlockNames is still false here, so AddMessageBlock appends every clone as-is
			// with no renumbering.
			foreach( xAPMessageBlock o in rhs.m_blocks )
				AddMessageBlock( (xAPMessageBlock)o.Clone() );
		}

		public bool UniqueBlockNames
		{
			get { return m_unique_block_names; }
			set { m_unique_block_names = value; }
		}

		public int Count
		{
			get { return m_blocks.Count; }
		}

		public void AddMessageBlock( xAPMessageBlock block )
		{
            if (block == null)
			{
				throw( new ArgumentNullException("block") );
			}
			if (! block.IsValid())
			{
				throw( new ArgumentException( "Invalid message block to be added", "block") );
			}

			// With unique names on, a block is routed to AddIndexedBlock when it already carries
			// an index, or when its index-free name matches an existing unindexed or indexed
			// block. Otherwise it is appended unchanged.
			if ( UniqueBlockNames )
			{
				xAPBlockName nameExcludingIndex = block.Name.NameExcludingIndex;
				if ( block.IsIndexed || ContainsBlockNamed( nameExcludingIndex ) || ContainsIndexedBlockNamed( nameExcludingIndex ) )
				{
					// An existing unindexed block with the same base name is renumbered in place
					// first, so it takes the next free number before the new block does. This
					// mutates a block already held in the list.
					xAPMessageBlock already_exists = GetMessage( nameExcludingIndex );
					if ( already_exists != null )
						if ( ! already_exists.IsIndexed )
							already_exists.Name.Index = NextBlockNumber( already_exists.Name );

					AddIndexedBlock( block );
				}
				else
					m_blocks.Add( block );
			}
			else
				m_blocks.Add( block );
		}

		private void AddIndexedBlock( xAPMessageBlock block )
		{
			// An unindexed block always gets the next number. An indexed block keeps its own index
			// unless a block with exactly that name is already present. Example: with indexes 1
			// and 3 stored, a new block numbered 2 stays 2, while one numbered 3 becomes 4.
			bool block_is_indexed = block.IsIndexed;
			if ( ! block_is_indexed || ( block_is_indexed && ContainsBlockNamed( block.Name ) ) )
				block.Name.Index = NextBlockNumber( block.Name );

			m_blocks.Add( block );
		}

		public bool ContainsBlockNamed( string name )
		{
            if (name == null)
				throw( new ArgumentNullException("name") );

			// The string overload of GetMessage throws FormatException for an empty name, so this
			// method does too.
			xAPMessageBlock block = GetMessage( name );
			return block != null;
		}

		public bool ContainsBlockNamed( xAPBlockName name )
		{
            if (name == null)
			{
				throw( new ArgumentNullException("name") );
			}
			if (! name.IsValid())
			{
				throw( new ArgumentException( "xAPBlockName is invalid", "name" ) );
			}

			xAPMessageBlock block = GetMessage( name );
			return block != null;
		}

		/// <summary>
		/// Unlike ContainsBlockNamed, this matches only blocks that carry an index, comparing their
		/// index-free name with the argument.
		/// </summary>
		public bool ContainsIndexedBlockNamed( string name )
		{
            if (name == null)
				throw( new ArgumentNullException("name") );
            if (name.Length == 0)
				throw( new FormatException( "Message block name cannot be an empty string" ) );

			foreach( xAPMessageBlock block in m_blocks )
				if ( block.IsIndexed && block.Name.NameExcludingIndex.CompareTo( name ) == 0 )
					return true;

			return false;
		}

		public bool ContainsIndexedBlockNamed( xAPBlockName name )
		{
			if (name == null)
			{
				throw( new ArgumentNullException("name") );
			}
			if (! name.IsValid())
			{
				throw( new ArgumentException( "xAPBlockName is invalid", "name" ) );
			}

			foreach( xAPMessageBlock block in m_blocks )
				if ( block.IsIndexed && block.Name.NameExcludingIndex.CompareTo( name ) == 0 )
					return true;

			return false;
		}

		public bool ContainsBlock( xAPMessageBlock block )
		{
			if (block == null)
			{
				throw( new ArgumentNullException("block") );
			}
			if (! block.IsValid())
			{
				throw( new ArgumentException( "Invalid message block to be searched for", "block" ) );
			}

			// Only the first block with the same name is compared in full, so a later duplicate
			// that would compare equal is not considered.
			bool b_is_equal = false;
			xAPMessageBlock blockWithName = GetMessage( block.Name );
			if ( blockWithName != null )
				b_is_equal = blockWithName.CompareTo( block ) == 0;

			return b_is_equal;
		}


		public xAPMessageBlock GetMessage( string name )
		{
            if (name == null)
			{
				throw( new ArgumentNullException("name") );
			}
            if (name.Length == 0)
			{
				throw( new FormatException( "message block name cannot be an empty string" ) );
			}
			xAPBlockName xName = new xAPBlockName( name );
			return GetMessage( xName );
		}

		public xAPMessageBlock GetMessage( xAPBlockName name )
		{
            if (name == null)
			{
				throw( new ArgumentNullException("name") );
			}
			if (! name.IsValid())
			{
				throw( new ArgumentException( "xAPBlockName is invalid", "name" ) );
			}

			// Returns the first block whose CompareTo against the name gives 0, or null when none
			// does.
			foreach( xAPMessageBlock block in m_blocks )
				if ( block.CompareTo( name ) == 0 )
					return block;

			return null;
		}

		public xAPMessageBlock GetMessage( string block_name, int block_index )
		{
			if (block_name == null)
			{
				throw( new ArgumentNullException("block_name") );
			}
            if (block_name.Length == 0)
			{
				throw( new FormatException( "block_name cannot be an empty string" ) );
			}
			// Indexes start at 1, which matches NextBlockNumber, since it never hands out anything
			// lower.
			if (block_index <= 0)
			{
				throw( new ArgumentOutOfRangeException("block_index", block_index, "Indexed message blocks cannot be numbered zero or less") );
			}

			foreach( xAPMessageBlock block in m_blocks )
				if ( block.IsIndexed && block.Name.NameExcludingIndex.CompareTo( block_name ) == 0 && block.BlockIndex == block_index )
					return block;

			return null;
		}

		public xAPMessageBlock GetMessage( xAPBlockName block_name, int block_index )
		{
			if (block_name == null)
			{
				throw( new ArgumentNullException("block_name") );
			}
			// Validation failures are recorded in the shared xAPSettings.sm_validity_failure
			// object, and its reason text becomes the exception message.
			if (! block_name.IsValid( xAPSettings.sm_validity_failure ) )
			{
				throw( new ArgumentException( xAPSettings.sm_validity_failure.GetReason( "xAPBlockName is invalid" ), "block_name" ) );
			}
			if (block_index <= 0)
			{
				throw( new ArgumentOutOfRangeException("block_index", block_index, "Indexed message blocks cannot be numbered zero or less") );
			}

			// The index is stripped from the name so that the explicit block_index argument
			// decides which numbered block is returned.
			string name = block_name.NameExcludingIndex.FullName;
			return GetMessage( name, block_index );
		}


		public xAPMessageBlock[] GetIndexedMessages( string block_name )
		{
			if (block_name == null)
			{
				throw( new ArgumentNullException("block_name") );
			}
			if (block_name.Length == 0)
			{
				throw( new FormatException( "block_name cannot be an empty string" ) );
			}

			ArrayList al_blocks = new ArrayList();
			foreach( xAPMessageBlock block in m_blocks )
				if ( block.IsIndexed && block.Name.NameExcludingIndex.CompareTo( block_name ) == 0 )
					al_blocks.Add( block );

			int i = 0;
			xAPMessageBlock[] blocks = null;
			// When nothing matches, blocks stays null and the method returns null rather than an
			// empty array, so callers must check for null before using Length.
			if ( al_blocks.Count > 0 )
				blocks = new xAPMessageBlock[al_blocks.Count];

			foreach( xAPMessageBlock block in al_blocks )
				blocks[i++] = block;

			return blocks;
		}

		public xAPMessageBlock[] GetIndexedMessages( xAPBlockName block_name )
		{
			if (block_name == null)
			{
				throw( new ArgumentNullException("block_name") );
			}
			if (! block_name.IsValid( xAPSettings.sm_validity_failure ) )
			{
				throw( new ArgumentException( xAPSettings.sm_validity_failure.GetReason( "xAPBlockName is invalid" ), "block_name" ) );
			}

			string name = block_name.NameExcludingIndex.FullName;
			return GetIndexedMessages( name );
		}


		/// <summary>
		/// Skips the null and empty checks of GetMessage(string) and goes straight to the
		/// xAPBlockName overload, so handling of such input is left to the xAPBlockName
		/// constructor.
		/// </summary>
		public xAPMessageBlock GetBlock( string name )
		{
			xAPBlockName xName = new xAPBlockName( name );
			return GetMessage( xName );
		}

		public xAPMessageBlock[] GetIndexedBlocks( string block_name )
		{
			return GetIndexedMessages( block_name );
		}

		public xAPMessageBlock GetBlock( string block_name, int block_index )
		{
			return GetMessage( block_name, block_index );
		}


		public int MaxIndexValueUsed( xAPBlockName block_name )
		{
			// Returns -1 when no indexed block has this base name. Names are matched by exact
			// string equality of FullName, unlike the CompareTo used elsewhere. block_name must
			// not be null, because it is dereferenced without a check.
			int max_found = -1;
			string name = block_name.NameExcludingIndex.FullName;

			foreach( xAPMessageBlock block in m_blocks )
				if ( block.IsIndexed && block.Name.NameExcludingIndex.FullName == name && block.BlockIndex > max_found )
					max_found = block.BlockIndex;

			return max_found;
		}


		public int NextBlockNumber( xAPBlockName block_name )
		{
			int max_found = MaxIndexValueUsed( block_name );
			// Example: with no indexed blocks, MaxIndexValueUsed gives -1, so 1 is returned. With
			// indexes 1 and 3 stored, it gives 3, so 4 is returned. Gaps below the maximum are
			// never reused.
			if ( max_found >= 1 )
				max_found++;
			else
				max_found = 1;

			return max_found;
		}


		public string ConcatenateMessageBlockNames()
		{
			string str = string.Empty;
			// Produces names separated by ", ", for example two blocks give "a, b", and an empty
			// body gives an empty string.
			foreach( xAPMessageBlock block in this )
			{
				if ( str.Length > 0 )
					str += ", ";
				str += block.Name.ToString();
			}
			return str;
		}

		// === ToString ====
		/// <summary>
		/// Returns a string representation of the message
		/// </summary>
		///
		/// <returns>The string</returns>
		public override string ToString()
		{
			// "G" selects the general format. The IFormatProvider overload passes a null format
			// instead.
			return ToString( "G", null );
		}

		/// <summary>
		/// Returns a string representation of the message
		/// </summary>
		///
		/// <param name="format">The format of the string</param>
		/// <returns>The string</returns>
		public string ToString( string format )
		{
			return ToString( format, null );
		}

		/// <summary>
		/// Returns a string representation of the message
		/// </summary>
		///
		/// <param name="formatProvider">The format provider</param>
		/// <returns>The string</returns>
		public string ToString( System.IFormatProvider formatProvider )
		{
			return ToString( null, formatProvider );
		}

		/// <summary>
		/// Returns a string representation of the message
		/// </summary>
		///
		/// <param name="format">The format of the string</param>
		/// <param name="formatProvider">The format provider</param>
		/// <returns>The string</returns>
		public string ToString( string format, System.IFormatProvider formatProvider )
		{
			xAPMessageFormatInfo format_info = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString( format, formatProvider );
			StringBuilder the_string = new StringBuilder();
			bool first_time = true;

			foreach( xAPMessageBlock block in m_blocks )
			{
				// When TerminateLastLine is set, no EndOfLine goes between blocks, so that
				// separation comes only from each block's own output. When it is not set,
				// EndOfLine goes between blocks but not after the last one.
				if ( first_time == false && format_info.TerminateLastLine == false )
					the_string.Append( format_info.EndOfLine );
				else
					first_time = false;

				the_string.Append( block.ToString( null, format_info ) );
			}

			// An empty body with TerminateLastLine set still returns a single EndOfLine.
			if ( format_info.TerminateLastLine )
				the_string.Append( format_info.EndOfLine );

			return the_string.ToString();
		}

		public void Clear()
		{
			m_blocks.Clear();
		}


		/// <summary>
		/// Sees if the message is valid
		/// </summary>
		///
		/// <returns>true if valid else false</returns>
		public virtual bool IsValid()
		{
			return IsValid( null );
		}

		/// <summary>
		/// Sees if the message body is valid
		/// </summary>
		///
		/// <returns>true if the message is valid else false</returns>
		public virtual bool IsValid( PRINOLOR.Utilities.IIsValidFailure reason )
		{
			// An empty body is valid. The check stops at the first invalid block, so reason
			// describes only that block.
			foreach( xAPMessageBlock block in m_blocks )
				if ( ! block.IsValid( reason ) )
					return false;

			return true;
		}


		/// <summary>
		/// Compares the message body with this one
		/// </summary>
		///
		/// <param name="obj">The object containing the message to compare to</param>
		/// <returns>-1 if a block of this body is missing from the given one, else 0</returns>
		public int CompareTo( object obj )
		{
			if ( obj is xAPMessageBody )
			{
				xAPMessageBody other_body = (xAPMessageBody)obj;
				// The method throws if obj is null or is not a body. It never returns 1.
				if ( ! other_body.IsValid() )
				{
					throw( new ArgumentException( "Invalid message body being compared to", "obj" ) );
				}

				// Returns 0 when every block here is found in the other body, even if that body
				// holds extra blocks, so a.CompareTo(b) == 0 does not imply b.CompareTo(a) == 0.
				foreach( xAPMessageBlock block in m_blocks )
					if ( ! other_body.ContainsBlock( block ) )
						return -1;

				return 0;
			}
			else
			{
				throw( new ArgumentException("object is not a xAPMessageBody") );
			}
		}

		/// <summary>
		/// Clones the message body
		/// </summary>
		///
		/// <returns>Cloned message body</returns>
		public object Clone()
		{
			// Goes through the copy constructor, so it throws ArgumentException if this body is
			// invalid.
			return new xAPMessageBody( this );
		}

		/// <summary>
		/// Returns an enumerator that can iterate through a xAPMessageBody
		/// </summary>
		///
		/// <returns>An enumerator</returns>
		public IEnumerator GetEnumerator()
		{
			// This is the list's own enumerator, so adding or removing blocks while enumerating
			// makes it throw InvalidOperationException.
			return m_blocks.GetEnumerator();
		}


		/// <summary>
		/// Get a message block
		/// </summary>
		/// <param name="name">Name of the block</param>
		/// <returns>The block or null if the block doesn't exist</returns>
		public xAPMessageBlock this[string name]
		{
			// Returns null for an unknown name, and through GetMessage(string) throws for a null
			// or empty one.
			get
			{
				return GetMessage( name );
			}
		}

		/// <summary>
		/// Get a message block
		/// </summary>
		/// <param name="name">xAPBlockName of the block</param>
		/// <returns>The block or null if the block doesn't exist</returns>
		public xAPMessageBlock this[xAPBlockName name]
		{
			get
			{
				return GetMessage( name );
			}
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public xAPMessageBlock this[int index]
		{
			get { return m_blocks[index]; }
			// Stores value directly, with none of the null, validity or renumbering steps of
			// AddMessageBlock. An index outside 0..Count-1 throws ArgumentOutOfRangeException.
			set { m_blocks[index] = value; }
		}

		public void RemoveAt(int index)
		{
			m_blocks.RemoveAt(index);
		}

		public void Insert(int index, object value)
		{
            if (value == null)
			{
				throw( new ArgumentNullException("value") );
			}

			if ( value is xAPMessageBlock)
			{
				xAPMessageBlock block = (xAPMessageBlock) value;
				if (! block.IsValid())
				{
					throw( new ArgumentException( "Invalid message block to be added", "value") );
				}

				// Validates the block but skips UniqueBlockNames handling, so duplicate names can
				// be stored at any position this way.
				m_blocks.Insert(index, block);
			}
			else
			{
				throw( new ArgumentException("object is not a xAPMessageBlock") );
			}
		}

		public void Remove(object value)
		{
            if (value == null)
			{
				throw( new ArgumentNullException("value") );
			}

			if ( value is xAPMessageBlock)
			{
				xAPMessageBlock block = (xAPMessageBlock) value;
				if (! block.IsValid())
				{
					throw( new ArgumentException( "Invalid message block to be removed", "value") );
				}

				// Removal uses the list's equality for xAPMessageBlock and takes only the first
				// equal entry. A missing block is ignored.
				m_blocks.Remove(block);
			}
			else if ( value is string)
			{
				string name = (string) value;
				// Only the first block matching the name is removed. An unknown name does nothing,
				// and an empty string throws FormatException from GetMessage.
				xAPMessageBlock block = GetMessage( name );
				if ( block != null )
					Remove( block );
			}
			else
			{
				throw( new ArgumentException("object is not a xAPMessageBlock or a string") );
			}
		}

		public bool Contains(Object value)
		{
			if ( value is string)
			{
				string name = (string) value;
				return ContainsBlockNamed( name );
			}
			else if ( value is xAPMessageBlock )
			{
				xAPMessageBlock block = (xAPMessageBlock) value;
				return ContainsBlock( block );
			}
			else if ( value is xAPBlockName )
			{
				xAPBlockName name = (xAPBlockName) value;
				return ContainsBlockNamed( name );
			}

			// Null and any other type yield false rather than throwing, unlike IndexOf and Remove.
			return false;
		}

		public int IndexOf(object value)
		{
            if (value == null)
			{
				throw( new ArgumentNullException("value") );
			}

			if ( value is xAPMessageBlock)
			{
				xAPMessageBlock block = (xAPMessageBlock) value;
				if (! block.IsValid())
				{
					throw( new ArgumentException( "Invalid message block to be located", "value") );
				}

				return m_blocks.IndexOf(block);
			}
			else if ( value is xAPBlockName )
			{
				xAPBlockName name = (xAPBlockName) value;
				if ( ! name.IsValid() )
				{
					throw( new ArgumentException( "Invalid message block to be located", "value") );
				}
				// When no block has this name, GetMessage returns null, and the result is
				// IndexOf(null), which is -1 while the list holds no null entry.
				xAPMessageBlock block = GetMessage( name );

				return m_blocks.IndexOf( block );
			}
			else if ( value is string )
			{
				string name = (string)value;
				xAPMessageBlock block = GetMessage( name );
				if ( block != null )
					return IndexOf( block );

				return -1;
			}
			else
			{
				throw( new ArgumentException("object is not a xAPMessageBlock or a string") );
			}
		}

		public void Add(object value)
		{
            if (value == null)
			{
				throw( new ArgumentNullException("value") );
			}

			if ( value is xAPMessageBlock)
			{
				xAPMessageBlock block = (xAPMessageBlock) value;
				// Goes through AddMessageBlock, so validation and unique-name renumbering apply
				// here, unlike Insert.
				AddMessageBlock( block );
			}
			else
			{
				throw( new ArgumentException("object is not a xAPMessageBlock") );
			}
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		public bool IsSynchronized
		{
			// No member of this class takes a lock.
			get { return false; }
		}

		public void CopyTo(Array array, int index)
		{
			throw new NotImplementedException( "xAPMessageBody.CopyTo is not yet implemented" );
		}

		public Object SyncRoot
		{
			get	{ throw new NotImplementedException( "xAPMessageBody.SyncRoot is not yet implemented" ); }
		}
	}
}
