using System;
using System.Collections;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// Abstract header block stored as keyword/value pairs. Subclasses supply the header type. The
    /// cached IsValidated flag is cleared by every typed Add and Remove, so validity never outlives
    /// a change.
    /// </summary>
    [Serializable]
    public abstract class xAPHeaderBase : xAPPairCollectionBase, IComparable, ICloneable, IFormattable
    {
        /// <summary>
        /// FILTERING marks a header used only as a filter pattern, and IsValid accepts it without
        /// checking any field. NON_FILTERED, the default, requires the full checks.
        /// </summary>
        public enum FILTERING
        {
            FILTERING,
            NON_FILTERED
        }

        /// <summary>
        /// Returns the type of header implemented by the subclass
        /// </summary>
        public abstract xAPInfo.HEADER_TYPE GetHeaderType();

        public abstract object Clone();

        #region Filter Completeness

        /// <summary>
        /// NON_FILTERED by default, so only headers built with the FILTERING constructor skip
        /// validation.
        /// </summary>
        private FILTERING m_header_completeness = FILTERING.NON_FILTERED;

        /// <summary>
        /// indicates whether a header is usable as a filter (incomplete) or a fully functioning header
        /// </summary>
        public FILTERING HeaderCompleteness
        {
            get { return this.m_header_completeness; }
            set { this.m_header_completeness = value; }
        }

        /// <summary>
        /// returns true if incomplete headers are allowed to validate
        /// </summary>
        public bool HeaderIncompletenessAllowed
        {
            get { return ( this.HeaderCompleteness == FILTERING.FILTERING ); }
        }

        /// <summary>
        /// returns true if incomplete headers are not allowed to validate
        /// </summary>
        public bool HeaderCompletenessRequired
        {
            get { return ( this.HeaderCompleteness == FILTERING.NON_FILTERED ); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Each default goes through its property setter, so each default must pass its own IsValid
        /// or construction throws.
        /// </summary>
        public xAPHeaderBase() : base()
        {
            Version = new xAPHeaderVersion();
            Hop = new xAPHeaderHop();
            UID = new xAPHeaderUID();
            Source = new xAPHeaderSource();
            Class = new xAPHeaderClass();
        }

        public xAPHeaderBase( xAPHeaderUID uid ) : base()
        {
            if ( uid == null ) { throw new ArgumentNullException( "uid" ); }
            // The UID is checked before anything is stored. An invalid UID throws
            // ArgumentException, with the reason taken from the shared sm_validity_failure.
            if ( !uid.IsValid( xAPSettings.sm_validity_failure ) ) { throw new ArgumentException( xAPSettings.sm_validity_failure.GetReason( "xAPHeaderBase(uid) construction failure" ), "rhs" ); }

            Version = new xAPHeaderVersion();
            Hop = new xAPHeaderHop();
            UID = uid;
            Source = new xAPHeaderSource();
            Class = new xAPHeaderClass();
        }

        public xAPHeaderBase( xAPHeaderBase rhs ) : base( rhs )
        {
            // A constructor initializer runs before the body, so base(rhs) has already run by the
            // time this null check is reached.
            if ( rhs == null ) { throw new ArgumentNullException( "rhs" ); }
            this.HeaderCompleteness = rhs.HeaderCompleteness;
        }

        /// <summary>
        /// Constructor in which we can control the completeness of the header - this is used for constructing filtering headers
        /// </summary>
        public xAPHeaderBase( FILTERING filter ) : base()
        {
            // No default fields are created here. With FILTERING, only the fields added later take
            // part in filtering, and IsValid always returns true.
            this.HeaderCompleteness = filter;
        }

        /// <summary>
        /// used to establish an empty header without the default header entries being set too
        /// </summary>
        public xAPHeaderBase( bool empty ) : base()
        {
            // The flag's value is never read. The header starts with no pairs and must be filled
            // in before it can validate.
            this.HeaderCompleteness = FILTERING.NON_FILTERED;
        }


        #endregion


        #region Header Members

        /// <summary>
        /// xAP Version
        /// </summary>
        public xAPHeaderVersion Version
        {
            get { return ( xAPHeaderVersion ) Get( xAPInfo.HEADER_KEYWORD_TYPE.VERSION ); }
            set
            {
                if ( value == null ) { throw new ArgumentNullException( "Version" ); }
                if ( !( value.IsValid() ) ) { throw new ArgumentException( "Invalid xAPHeaderVersion", "Version" ); }
                // Add clears IsValidated, so the next IsValid re-checks the whole header.
                Add( xAPInfo.HEADER_KEYWORD_TYPE.VERSION, value );
            }
        }

        /// <summary>
        /// Raw string version in case it is eg not a number
        /// </summary>
        public string RawVersion
        {
            get { return Get( xAPInfo.HEADER_KEYWORD_TYPE.VERSION ).Value; }
            set
            {
                // No null or validity check here, unlike Version. Text that is not a valid version
                // can be stored, and IsValid reports it later through Version.IsValid.
                xAPHeaderVersion v = new xAPHeaderVersion( value );
                Add( xAPInfo.HEADER_KEYWORD_TYPE.VERSION, v );
            }
        }

        /// <summary>
        /// Hop count
        /// </summary>
        public xAPHeaderHop Hop
        {
            get { return ( xAPHeaderHop ) Get( xAPInfo.HEADER_KEYWORD_TYPE.HOP ); }
            set
            {
                if ( value == null ) { throw new ArgumentNullException( "Hop" ); }
                if ( !( value.IsValid() ) ) { throw new ArgumentException( "Invalid xAPHeaderHop", "Hop" ); }
                Add( xAPInfo.HEADER_KEYWORD_TYPE.HOP, value );
            }
        }

        /// <summary>
        /// Raw string version in case it is eg not a number
        /// </summary>
        public string RawHop
        {
            get { return Get( xAPInfo.HEADER_KEYWORD_TYPE.HOP ).Value; }
            set
            {
                // Stored without a validity check; IsValid reports a bad hop later.
                xAPHeaderHop h = new xAPHeaderHop( value );
                Add( xAPInfo.HEADER_KEYWORD_TYPE.HOP, h );
            }
        }

        /// <summary>
        /// Unique Identifier
        /// </summary>
        public xAPHeaderUID UID
        {
            get { return ( xAPHeaderUID ) Get( xAPInfo.HEADER_KEYWORD_TYPE.UID ); }
            set
            {
                if ( value == null ) { throw new ArgumentNullException( "UID" ); }
                if ( !( value.IsValid() ) ) { throw new ArgumentException( "Invalid xAPHeaderUID", "UID" ); }
                Add( xAPInfo.HEADER_KEYWORD_TYPE.UID, value );
            }
        }

        /// <summary>
        /// Raw string version in case it is eg not a number
        /// </summary>
        public string RawUID
        {
            get { return Get( xAPInfo.HEADER_KEYWORD_TYPE.UID ).Value; }
            set
            {
                // Stored without a validity check; the subaddress rules in IsValid still apply to
                // it.
                xAPHeaderUID v = new xAPHeaderUID( value );
                Add( xAPInfo.HEADER_KEYWORD_TYPE.UID, v );
            }
        }

        /// <summary>
        /// Source Address
        /// </summary>
        public xAPHeaderSource Source
        {
            get { return ( xAPHeaderSource ) Get( xAPInfo.HEADER_KEYWORD_TYPE.SOURCE ); }
            set
            {
                if ( value == null ) { throw new ArgumentNullException( "Source" ); }
                if ( !( value.IsValid() ) ) { throw new ArgumentException( "Invalid Source", "Source" ); }
                Add( xAPInfo.HEADER_KEYWORD_TYPE.SOURCE, value );
            }
        }

        /// <summary>
        /// Raw string version in case it is eg not a number
        /// </summary>
        public string RawSource
        {
            get { return Get( xAPInfo.HEADER_KEYWORD_TYPE.SOURCE ).Value; }
            set
            {
                if ( value == null ) { throw new ArgumentNullException( "RawSource" ); }
                xAPHeaderSource s = new xAPHeaderSource( value );
                // Unlike the other Raw setters, an invalid source throws here, and the stored
                // source is left unchanged.
                if ( !s.IsValid() ) { throw new ArgumentException( "Invalid Source", "RawSource" ); }
                Add( xAPInfo.HEADER_KEYWORD_TYPE.SOURCE, s );
            }
        }

        /// <summary>
        /// Target Address.  Optional.
        /// </summary>
        public xAPTargetAddress Target
        {
            get
            {
                // Target is optional, so this returns null when the field is absent and callers
                // must test for null.
                return Contains( xAPInfo.HEADER_KEYWORD_TYPE.TARGET ) ? ( xAPTargetAddress ) Get( xAPInfo.HEADER_KEYWORD_TYPE.TARGET ) : null; 
            }
            set
            {
                if ( value == null ) { throw new ArgumentNullException( "Target" ); }
                if ( !( value.IsValid() ) ) { throw new ArgumentException( "Invalid Target", "Target" ); }
                Add( xAPInfo.HEADER_KEYWORD_TYPE.TARGET, value );
            }
        }

        /// <summary>
        /// Raw string version in case it is eg not a number
        /// </summary>
        public string RawTarget
        {
            get { return Contains( xAPInfo.HEADER_KEYWORD_TYPE.TARGET ) ? Get( xAPInfo.HEADER_KEYWORD_TYPE.TARGET ).Value : null; }
            set
            {
                xAPTargetAddress t = new xAPTargetAddress( value );
                // An invalid address throws before the store, so any existing target is kept.
                if ( !t.IsValid() ) { throw new ArgumentException( "Invalid Target", "RawTarget" ); }
                Add( xAPInfo.HEADER_KEYWORD_TYPE.TARGET, t );
            }
        }

        /// <summary>
        /// Class
        /// </summary>
        public xAPHeaderClass Class
        {
            get { return ( xAPHeaderClass ) Get( xAPInfo.HEADER_KEYWORD_TYPE.CLASS ); }
            set
            {
                if ( value == null ) { throw new ArgumentNullException( "Class" ); }
                if ( !( value.IsValid() ) ) { throw new ArgumentException( "Invalid Class", "Class" ); }
                Add( xAPInfo.HEADER_KEYWORD_TYPE.CLASS, value );
            }
        }

        /// <summary>
        /// Raw string version in case it is eg not a number
        /// </summary>
        public string RawClass
        {
            get { return Get( xAPInfo.HEADER_KEYWORD_TYPE.CLASS ).Value; }
            set
            {
                xAPHeaderClass c = new xAPHeaderClass( value );
                if ( !c.IsValid() ) { throw new ArgumentException( "Invalid Class", "RawClass" ); }
                Add( xAPInfo.HEADER_KEYWORD_TYPE.CLASS, c );
            }
        }

        /// <summary>
        /// Returns a consistent enum defining the type of header (xAP, xAP+BSC, xAP Heartbeat etc)
        /// </summary>
        public xAPInfo.HEADER_TYPE HeaderType
        {
            get { return this.GetHeaderType(); }
        }

        /// <summary>
        /// Returns the xAP, xAPBSC or trigger keyword for this header
        /// </summary>
        public string Keyword()
        {
            // This keyword forms the first line of the text produced by ToString.
            return xAPInfo.GetHeaderInfo( this.HeaderType ).Keyword;
        }


        #endregion


        #region Header Data Access

        /// <summary>
        /// Get the value stored in the collection with the type,keyword pair
        /// </summary>
        public xAPPairValue Get( xAPInfo.HEADER_KEYWORD_TYPE pair_type )
        {
            // use keyword type to directly fetch the object
            string keyword = xAPInfo.HeaderKeywordTypeToString( pair_type );
            // return the pair value from the pair collection
            return Get( keyword );
        }

        public void Add( xAPInfo.HEADER_KEYWORD_TYPE pair_type, xAPPairValue val )
        {
            if ( val == null ) { throw new ArgumentNullException( "val" ); }

            // use keyword type to directly add to the container
            string keyword = xAPInfo.HeaderKeywordTypeToString( pair_type );
            // Replaces or adds under the canonical keyword for the type.
            Add( keyword, val );

            // the header has changed - it must be validated before it is usable
            this.IsValidated = false;
        }

        /// <summary>
        /// pair_type is not used. The keyword is stored exactly as given, which is needed for TEST
        /// fields, where several different keywords share the TEST type.
        /// </summary>
        public void Add( xAPInfo.HEADER_KEYWORD_TYPE pair_type, string keyword, xAPPairValue val )
        {
            if ( keyword == null ) { throw new ArgumentNullException( "word" ); }
            if ( keyword.Length == 0 ) { throw new FormatException( "keyword may not be an empty string" ); }
            if ( val == null ) { throw new ArgumentNullException( "val" ); }

            // set value at the given keyword
            Add( keyword, val );

            // the header has changed - it must be validated before it is usable
            this.IsValidated = false;
        }

        /// <summary>
        /// Remove value from collection using the keyword type to locate it in the collection
        /// </summary>
        public void Remove( xAPInfo.HEADER_KEYWORD_TYPE pair_type )
        {
            // fail if the header is not valid
            if ( !this.IsValid( xAPSettings.sm_validity_failure ) ) { throw new xAPException( xAPSettings.sm_validity_failure.GetReason( "Invalid header object" ) ); }

            // The whole header must pass IsValid before a field can be removed. Removing an absent
            // field does nothing and keeps the cached validity. Removing a mandatory field makes
            // the next IsValid fail.
            if ( this.Contains( pair_type ) )
            {
                // use keyword type to directly remove the object
                string keyword = xAPInfo.HeaderKeywordTypeToString( pair_type );
                Remove( keyword );

                // the header has changed - it must be validated before it is usable
                this.IsValidated = false;
            }
        }

        /// <summary>
        /// pair_type is not used. The keyword is removed without checking that it is present, and
        /// the cached validity is always cleared.
        /// </summary>
        public void Remove( xAPInfo.HEADER_KEYWORD_TYPE pair_type, string keyword )
        {
            if ( keyword == null ) { throw new ArgumentNullException( "word" ); }
            if ( keyword.Length == 0 ) { throw new FormatException( "keyword may not be an empty string" ); }

            // fail if the header is not valid
            if ( !this.IsValid( xAPSettings.sm_validity_failure ) ) { throw new xAPException( xAPSettings.sm_validity_failure.GetReason( "Invalid header object" ) ); }

            Remove( keyword );
            // the header has changed - it must be validated before it is usable
            this.IsValidated = false;
        }

        /// <summary>
        /// Tests whether the xAPHeaderBase collection contains a given type,keyword pair
        /// </summary>
        public bool Contains( xAPInfo.HEADER_KEYWORD_TYPE pair_type )
        {
            // use keyword type to directly search the collection
            string keyword = xAPInfo.HeaderKeywordTypeToString( pair_type );
            return Contains( keyword );
        }

        /// <summary>
        /// pair_type is not used; only the literal keyword is searched.
        /// </summary>
        public bool Contains( xAPInfo.HEADER_KEYWORD_TYPE pair_type, string keyword )
        {
            if ( keyword == null ) { throw new ArgumentNullException( "word" ); }
            if ( keyword.Length == 0 ) { throw new FormatException( "keyword may not be an empty string" ); }

            return Contains( keyword );
        }

        #endregion


        #region Formatting

        public override string ToString()
        {
            // fail if the header is not valid (validity testing mustn't call ToString of course)
            if ( !this.IsValid( xAPSettings.sm_validity_failure ) ) { throw new xAPException( xAPSettings.sm_validity_failure.GetReason( "Invalid header object" ) ); }
            // "G" selects the general layout; the null provider leaves the defaults to
            // xAPMessageFormatInfo.
            return ToString( "G", null );
        }

        #endregion


        #region Filtering

        /// <summary>
        /// Tests whether the given header passes the filtering criteria defined by this header
        /// </summary>
        public bool PassesFilter( xAPHeaderBase header )
        {
            // Only this header is validated; the argument is tested as it is.
            if ( header == null ) { throw new ArgumentNullException( "header" ); }

            // fail if the header is not valid
            if ( !this.IsValid( xAPSettings.sm_validity_failure ) ) { throw new xAPException( xAPSettings.sm_validity_failure.GetReason( "Attempting to pass a filter header against an invalid xAPHeaderBase object" ) ); }

            // type of header being tested must be the same as the type of header defining the filtering criteria
            if ( header.HeaderType != this.HeaderType )
            {
                // Headers of different types never pass, whatever their fields.
                return false;
            }

            /*
             * each field we test carefully
             * - the number of fields - every field in the test header should be present in the
             *                          candidate header
             * - all fields must have the same type                        
             */
            string keyword = null;
            xAPInfo.HEADER_KEYWORD_TYPE keyword_type = xAPInfo.HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE;
            // Walks this header's fields. Each one must also be in the argument and match it,
            // except that TARGET and TEST fields missing there are skipped. Fields that only the
            // argument has are never checked.
            foreach ( DictionaryEntry entry in this )
            {
                keyword = (string) entry.Key;
                keyword_type = xAPInfo.HeaderKeywordToType( keyword );

                /* if it is a target or a test then the keyword found in the test must be present in the
                 * candidate - literally does the candidate contain the keyword;
                 * 
                 * otherwise keywords must match.
                 */
                if ( keyword_type == xAPInfo.HEADER_KEYWORD_TYPE.TARGET && !( header.Contains( keyword_type ) ) )
                {
                    // TARGET is looked up by type, but TEST is looked up by exact keyword below,
                    // because many keywords map to the TEST type.
                    continue;
                }
                else if ( keyword_type == xAPInfo.HEADER_KEYWORD_TYPE.TEST && !( header.Contains( keyword ) ) )
                {
                    continue;
                }
                else if ( !( header.Contains( keyword_type ) ) )
                {
                    return false;
                }
                else
                {
                    // Reached only when the argument has the field, so header.Target is not null
                    // in the TARGET case.
                    if ( !( this.KeywordPassesFilter( keyword_type, entry, header ) ) )
                    {
                        return false;
                    }
                }
            }

            // passed all tests
            return true;
        }

        /// <summary>
        /// Allows subclasses to easily add additional filtering conditions
        /// </summary>
        protected virtual bool KeywordPassesFilter( xAPInfo.HEADER_KEYWORD_TYPE keyword_type, DictionaryEntry entry, xAPHeaderBase header )
        {
            // Keyword types without a case below, such as TEST, pass on presence alone.
            bool passes = true;

            switch ( keyword_type )
            {
                case xAPInfo.HEADER_KEYWORD_TYPE.VERSION:
                    // VERSION, HOP, UID and CLASS must compare exactly equal (CompareTo == 0).
                    passes = ( 0 == this.Version.CompareTo( header.Version ) );
                    break;
                case xAPInfo.HEADER_KEYWORD_TYPE.HOP:
                    passes = ( 0 == this.Hop.CompareTo( header.Hop ) );
                    break;
                case xAPInfo.HEADER_KEYWORD_TYPE.UID:
                    passes = ( 0 == this.UID.CompareTo( header.UID ) );
                    break;
                case xAPInfo.HEADER_KEYWORD_TYPE.CLASS:
                    passes = ( 0 == this.Class.CompareTo( header.Class ) );
                    break;
                case xAPInfo.HEADER_KEYWORD_TYPE.SOURCE:
                    // SOURCE and TARGET match through CompareAddressTo rather than by equality.
                    passes = this.Source.CompareAddressTo( header.Source );
                    break;
                case xAPInfo.HEADER_KEYWORD_TYPE.TARGET:
                    passes = this.Target.CompareAddressTo( header.Target );
                    break;
                default:
                    break;
            }

            return passes;
        }

        #endregion


        #region Keyword and Value Type Access

        /// <summary>
        /// returns the HEADER_KEYWORD_TYPE of an entry in a header if no defined HEADER_KWORD_TYPE
        /// is acceptable then INVALID_HEADER_PAIR_TYPE is returned
        /// </summary>
        private xAPInfo.HEADER_KEYWORD_TYPE GetKeywordType( DictionaryEntry entry )
        {
            xAPInfo.HEADER_KEYWORD_TYPE val = xAPInfo.HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE;

            // Keys must be strings. Any other key type throws xAPException, which IsValid catches
            // and turns into an invalid result with a reason.
            if ( entry.Key.GetType() == typeof( string ) )
            {
                // keyword header pair
                string keyword = (string) entry.Key;
                val = xAPInfo.HeaderKeywordToType( keyword );
            }
            else
            {
                throw new xAPException( string.Format( "The header contains a field of an unexpected type: {0}", entry.Key.GetType().ToString() ) );
            }

            return val;
        }

        /// <summary>
        /// returns the HEADER_KEYWORD_TYPE of an entry in a header if no defined HEADER_KWORD_TYPE
        /// is acceptable then INVALID_HEADER_PAIR_TYPE is returned
        /// </summary>
        private xAPInfo.HEADER_KEYWORD_TYPE GetKeywordType( string keyword )
        {
            xAPInfo.HEADER_KEYWORD_TYPE val = xAPInfo.HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE;

            // keyword to type should take care of testing any validity requirements on the keywords
            // so if the keyword can be converted to a type then it is a valid keyword
            val = xAPInfo.HeaderKeywordToType( keyword );

            return val;
        }

        #endregion


        /// <summary>
        /// checks whether the core header fields are valid and the rest will be checked
        /// by the message:ToString function
        /// </summary>
        public override bool IsValid( PRINOLOR.Utilities.IIsValidFailure reason )
        {
            // if it is already validated then it is valid
            if ( this.IsValidated ) { return true; }

            // if headers are allowed to be incomplete then return valid
            if ( this.HeaderIncompletenessAllowed ) { return true; }

            // check core validity - pair collection etc
            // pairs all valid - now check that obligatory pairs are set

            bool valid = true;
            // The base pair checks run first. If they fail, the field loops below are skipped, but
            // the value checks still run, and &= keeps the failure.
            valid = base.IsValid( reason );

            // Any exception raised during the checks, including those from GetKeywordType and
            // Convert.ChangeType, makes the header invalid instead of escaping.
            try
            {
                // check all fields are recognised
                xAPInfo.HEADER_KEYWORD_TYPE keyword_type;
                if ( valid )
                {
                    foreach ( DictionaryEntry entry in this )
                    {
                        keyword_type = GetKeywordType( entry );
                        // One unrecognised keyword is enough to make the header invalid.
                        valid &= ( keyword_type != xAPInfo.HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE );

                        if ( !valid && reason != null ) { reason.SetReason( string.Format( "The header contains an unrecognised field: {0}", (string) entry.Key ) ); }
                        if ( !valid ) { break; }
                    }
                }

                // check obligatory pairs are present
                if ( valid )
                {
                    // get header type enumeration
                    xAPInfo.HEADER_TYPE type = this.HeaderType;

                    // cycle through all the defined keyword header types
                    bool present = false;
                    // sm_keyword_info lists every known keyword, and the header type decides which
                    // of them apply. A stored field that is not defined for this type counts as
                    // absent for the mandatory test.
                    foreach ( xAPInfo.xAPHeaderKeywordInfo key in xAPInfo.sm_keyword_info )
                    {
                        present = false;

                        // test if present at all 
                        if ( key.IsPresentIn( type ) && this.Contains( key.HeaderKeywordType ) )
                        {
                            // we have a match for this type
                            present = true;

                            // the type of the field must match also
                            if ( key.FieldType != TypeCode.String )
                            {
                                // Only FormatException is caught here. An OverflowException, for a
                                // number too large for the field type, falls to the outer catch
                                // and also marks the header invalid.
                                try
                                {
                                    // check the field *value* can compare against the expected field type
                                    xAPPairValue pv = this.Get( key.HeaderKeywordType );
                                    // The converted result is discarded; only whether the
                                    // conversion succeeds matters. For example, "abc" against an
                                    // Int32 field throws FormatException.
                                    System.Convert.ChangeType( pv.Value, key.FieldType );
                                }
                                catch ( FormatException fe )
                                {
                                    valid = false;

                                    if ( reason != null ) { reason.SetReason( string.Format( "Field {0}: {1}", key.HeaderKeywordType.ToString(), fe.Message ) ); }
                                    // Stops at the first failure, so the reason describes only
                                    // that field.
                                    break;
                                }
                            }
                        }

                        // test for whether it is mandatory
                        if ( key.IsMandatory( type ) && !present )
                        {
                            // mandatory field not present - header is invalid
                            valid = false;
                            if ( reason != null ) { reason.SetReason( string.Format( "Mandatory field {0} was not found in this header", key.HeaderKeywordType.ToString() ) ); }
                            break;
                        }
                    }
                }

                // check the meaningful values constituting the header are all valid
                // these should already be valid because they are validated on add - its an extreme fallback
                valid &= this.Version.IsValid( reason );
                // These value checks are not guarded by valid, so they run even after an earlier
                // failure.
                valid &= this.Hop.IsValid( reason );
                valid &= this.Source.IsValid( reason );

                // allow target to not exist
                if ( this.Contains( xAPInfo.HEADER_KEYWORD_TYPE.TARGET ) )
                {
                    // Target is optional and is checked only when present.
                    valid &= this.Target.IsValid( reason );
                }

                // a subaddressed source requires a subaddress UID
                if ( valid && this.Source.HasSubaddress )
                {
                    // Together with the check below, this makes the rule two-way: a source has a
                    // subaddress exactly when the UID is a hardware subaddress.
                    valid &= this.UID.IsHardwareSubaddress;
                    if ( !valid && reason != null ) { reason.SetReason( string.Format( "{0} is a subaddress but the UID is not: {1}", this.Source.ToString(), this.UID.ToString() ) ); }
                }

                // a subaddress UID requires a subaddressed source
                if ( valid && this.UID.IsHardwareSubaddress )
                {
                    valid &= this.Source.HasSubaddress;
                    if ( !valid && reason != null ) { reason.SetReason( string.Format( "The UID {0} is setup as a subaddress but the Source address is not: {1}", this.UID.ToString(), this.Source.ToString() ) ); }
                }

            }
            catch ( Exception ex )
            {
                valid = false;
                // The reason carries the exception itself rather than a message.
                if ( reason != null ) { reason.SetReason( ex ); }
            }

            // once valid, mark as validated so that we stop revalidating it always
            this.IsValidated = valid;

            // A false result is cached too, so an invalid header is re-checked on every call; only
            // true short-circuits.
            return valid;
        }

        #region IComparable Members

        /// <summary>
        /// Compares xAPHeaderBase with arbitrary objects - sorting order goes
        /// OBJECT TYPE -> SOURCE -> TARGET -> CLASS -> private remainder sorted by subclasses (typically)
        /// </summary>
        public int CompareTo( object obj )
        {
            // Both sides must be valid, otherwise xAPException is thrown. A null argument reaches
            // the ArgumentException below, because null is never an xAPHeaderBase.
            if ( !this.IsValid( xAPSettings.sm_validity_failure ) ) { throw new xAPException( xAPSettings.sm_validity_failure.GetReason( "The LHS of the header comparison is an invalid object" ) ); }

            if ( obj is xAPHeaderBase )
            {
                xAPHeaderBase rhs = (xAPHeaderBase) obj;

                if ( !rhs.IsValid( xAPSettings.sm_validity_failure ) ) { throw new xAPException( xAPSettings.sm_validity_failure.GetReason( "The RHS of the header comparison is an invalid object" ) ); }

                // headers of different types will sort according to sort rules in HEADER_TYPE
                if ( rhs.HeaderType != this.HeaderType )
                {
                    // Different header types order by their HEADER_TYPE enum values.
                    return ( this.HeaderType.CompareTo( rhs.HeaderType ) );
                }

                // compare by individual fields in order determined by sorted collection
                string key;
                xAPInfo.HEADER_KEYWORD_TYPE key_type;
                xAPPairValue lhs_val;
                int key_compare;
                // Fields are compared in this header's enumeration order, and the first difference
                // decides the result. Fields that only the argument has never affect it.
                foreach ( DictionaryEntry de in this )
                {
                    key = (string) de.Key;
                    key_type = this.GetKeywordType( de );

                    // Unrecognised keys can appear only in FILTERING headers, which skip
                    // validation.
                    if ( key_type == xAPInfo.HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE ) { continue; }

                    lhs_val = (xAPPairValue) de.Value;

                    // The values are compared as text, ignoring case, so "ABC" and "abc" are
                    // equal.
                    key_compare = string.Compare( lhs_val.Value, rhs.Contains( key ) ? rhs.Get( key ).Value : null, true );
                    if ( key_compare != 0 )
                    {
                        return key_compare;
                    }
                }

                return 0;
            }
            else
            {
                // Any non-header object throws instead of being given an order.
                throw new ArgumentException( "object is not a xAPHeaderBase" );
            }
        }

        #endregion


        #region IFormattable Members

        public string ToString( string format )
        {
            return ToString( format, null );
        }

        public string ToString( IFormatProvider formatProvider )
        {
            return ToString( null, formatProvider );
        }

        /// <summary>
        /// Unlike ToString(), this overload does not validate first, so it can render a header that
        /// ToString() would reject.
        /// </summary>
        public string ToString( string format, IFormatProvider formatProvider )
        {
            // The format and provider decide the end-of-line text, the indent, and whether the
            // last line ends with a newline.
            xAPMessageFormatInfo fi = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString( format, formatProvider );
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Output starts with the header keyword line and then the block-start line.
            sb.AppendFormat( "{0}{1}{2}{3}",
                Keyword(),
                fi.EndOfLine,
                xAPInfo.xAPGrammar.BLOCK_START,
                fi.EndOfLine );

            // header type allows us to choose suitable keys and their order
            xAPInfo.HEADER_TYPE header_type = this.HeaderType;
            string indent = fi.Indent;
            xAPInfo.xAPHeaderKeywordNameInfo name_info;
            xAPPairValue pair_val;
            xAPInfo.HEADER_KEYWORD_TYPE key_type;
            xAPPairValue test_val;
            // Fields are written in sm_keyword_info order, not insertion order, so the layout is
            // fixed per header type. Fields not defined for the type are left out.
            foreach ( xAPInfo.xAPHeaderKeywordInfo info in xAPInfo.sm_keyword_info )
            {
                // header type must be one we are generating
                if ( info.IsPresentIn( header_type ) )
                {
                    if ( this.Contains( info.HeaderKeywordType ) )
                    {
                        // appends this type of header into the stream
                        name_info = xAPInfo.GetHeaderKeywordInfo( info.HeaderKeywordType );
                        pair_val = this.Get( info.HeaderKeywordType );
                        sb.AppendFormat( "{0}{1}{2}{3}{4}",
                            indent,
                            name_info.Keyword,
                            xAPInfo.xAPGrammar.ASCII_PAIR_SEP,
                            pair_val.ToString(),
                            fi.EndOfLine );
                    }
                    else if ( info.HeaderKeywordType == xAPInfo.HEADER_KEYWORD_TYPE.TEST )
                    {
                        name_info = xAPInfo.GetHeaderKeywordInfo( info.HeaderKeywordType );

                        // iterate over the natural order keys for this set of pairs
                        // test fields
                        foreach ( string test in this.NaturalOrderKeys )
                        {
                            key_type = this.GetKeywordType( test );
                            if ( key_type == xAPInfo.HEADER_KEYWORD_TYPE.TEST )
                            {
                                test_val = this.Get( test );
                                sb.AppendFormat( "{0}{1}{2}{3}{4}",
                                    indent,
                                    test,
                                    xAPInfo.xAPGrammar.ASCII_PAIR_SEP,
                                    test_val.ToString(),
                                    fi.EndOfLine );
                            }
                        }
                    }
                }
            }

            // block end
            sb.AppendFormat( "{0}", xAPInfo.xAPGrammar.BLOCK_END );

            // terminate with a newline
            if ( fi.TerminateLastLine ) { sb.Append( fi.EndOfLine ); }
            return sb.ToString();
        }

        #endregion
    }
}
