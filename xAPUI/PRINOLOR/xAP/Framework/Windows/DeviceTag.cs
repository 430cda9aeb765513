using System.Windows.Forms;
using System.Text;
using System;

using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Windows
{

	public abstract class EXTRA_TAG
	{
		// cross reference to TreeNode
		TreeNode m_node;
		
		public EXTRA_TAG(TreeNode node)
		{
			this.m_node = node; 
		}
		
		public TreeNode Node
		{
			get { return m_node; }
			set { m_node = value; }
		}
	}

	//
	// Data tag associated with TreeNode for tree form
	//
	public class DeviceTag
	{
		/// <summary>
		/// DEFAULT means no override, and FilterText returns an empty string while all three
		/// settings are DEFAULT.
		/// </summary>
		public enum SHOW_STATUS
		{
			DEFAULT = 0,
			SHOW = 1,
			HIDE = 2,
			DONTCARE = DEFAULT
		}

		private static SHOW_STATUS sm_show_by_default = SHOW_STATUS.DEFAULT; 

		// cross reference to TreeNode
		TreeNode m_node;

		// a unique Address as a key
		xAPAddressBase m_address;

		// a unique UID for the applicaiton (if available)
		xAPHeaderUID m_uid;
		
		// the heartbeat interval in seconds
		int  m_interval;

		// the heartbeat port number
		int  m_port;

		// whether to show the UID associated with this device
		bool m_show_uid;

		// whether to show the port number associated with this device
		bool m_show_port;

		// the most recent instance in time when the we received any message from this device
		DateTime m_timestamp; 

		// whether to filter rows associated with these messages
		SHOW_STATUS m_show_heartbeats;
		SHOW_STATUS m_show_messages;
		/// <summary>
		/// Of the constructors only the copy constructor sets this field; the others leave it at
		/// DEFAULT because that enum value is 0.
		/// </summary>
		SHOW_STATUS m_show_target_messages;

		EXTRA_TAG m_extra;


		/// Some of the initialization is not always known at
		/// time of construction
		public DeviceTag(TreeNode node)
		{
			this.m_node     = node;
			this.m_address  = null;
			this.m_uid      = null;
			this.m_port     = xAPHeartbeat.UNKNOWN_PORT_NUMBER;
			// With an interval of 0, HasExpired stays false until an interval is assigned.
			this.m_interval = 0;
			this.m_show_uid = false;
			this.m_show_port = false;
			this.m_timestamp = DateTime.Now;
			this.m_show_heartbeats = sm_show_by_default;
			this.m_show_messages = sm_show_by_default;
		}
		
		/// Some of the initialization is not always known at
		/// time of construction
		public DeviceTag(TreeNode node, xAPAddressBase address, xAPHeaderUID uid, int port)
		{
			this.m_node     = node;
			this.m_address  = address;
			this.m_uid      = uid;
			this.m_port     = port;
			this.m_interval = 0;
			this.m_show_uid = false;
			this.m_show_port = false;
			this.m_timestamp = DateTime.Now;
			this.m_show_heartbeats = sm_show_by_default;
			this.m_show_messages = sm_show_by_default;
		}

		/// copy constructor
		public DeviceTag(DeviceTag rhs)
		{
			this.m_node = rhs.Node;
			// Address and UID are both cloned, so rhs must have them set; the TreeNode and extra
			// tag references are shared rather than copied.
			this.m_address = (xAPAddressBase)rhs.Address.Clone();
			this.m_uid = (xAPHeaderUID)rhs.UID.Clone();
			this.m_port = rhs.Port;
			this.m_interval = rhs.Interval;
			this.m_show_uid = rhs.ShowUID;
			this.m_show_port = rhs.ShowPort;
			this.m_timestamp = rhs.TimeStamp;
			this.m_show_heartbeats = rhs.ShowHeartbeats;
			this.m_show_messages = rhs.ShowMessages;
			this.m_show_target_messages = rhs.ShowTargetMessages;
			this.m_extra = rhs.ExtraTag;
		}
		
		/// Some of the initialization is not always known at
		/// time of construction
		public DeviceTag(TreeNode node, xAPHeartbeat hb)
		{
			this.m_node     = node;
			// The heartbeat must carry a Source and a UID, or the Clone calls throw.
			this.m_address  = (xAPAddressBase)hb.Source.Clone();
			this.m_uid      = (xAPHeaderUID)hb.UID.Clone();
			this.m_port = hb.Port;
			this.m_interval = hb.Interval;
			this.m_show_uid = false;
			this.m_show_port = false;
			// The clock starts at construction, so a new tag does not count as expired until twice
			// its interval has passed.
			this.m_timestamp = DateTime.Now;
			this.m_show_heartbeats = sm_show_by_default;
			this.m_show_messages = sm_show_by_default;
		}

		public TreeNode Node
		{
			get { return m_node; }
			set { m_node = value; }
		}
		
		public xAPAddressBase Address
		{	
			get { return m_address; }
			set { m_address = value; }
		}
		
		public xAPHeaderUID UID
		{	
			get { return m_uid; }
			set { m_uid = value; }
		}
		
		public int Port
		{	
			get { return m_port; }
			set { m_port = value; }
		}
		
		public int Interval
		{	
			get { return m_interval; }
			set { m_interval = value; }
		}
		
		public bool ShowUID
		{	
			get { return m_show_uid; }
			set { m_show_uid = value; }
		}

		public bool ShowPort
		{	
			get { return m_show_port; }
			set { m_show_port = value; }
		}

		public DateTime TimeStamp
		{
			get { return m_timestamp; }
			set { m_timestamp = value; }
		}

		public SHOW_STATUS ShowMessages
		{
			get { return m_show_messages; }
			set { m_show_messages = value; }
		}

		public SHOW_STATUS ShowHeartbeats
		{
			get { return m_show_heartbeats; }
			set { m_show_heartbeats = value; }
		}

		public SHOW_STATUS ShowTargetMessages
		{
			get { return m_show_target_messages; }
			set { m_show_target_messages = value; }
		}

		public EXTRA_TAG ExtraTag
		{
			get { return m_extra; }
			set { m_extra = value; }
		}


		public bool HasPort
		{
			// A port of zero or below counts as no port.
			get { return (m_port > 0); }
		}

		public string FilterText()
		{
			// construct the message at rarely needed
			StringBuilder b = new StringBuilder();
			if ((m_show_heartbeats != SHOW_STATUS.DEFAULT) ||
				(m_show_messages != SHOW_STATUS.DEFAULT) ||
				(m_show_target_messages != SHOW_STATUS.DEFAULT))
			{
				// With messages hidden and heartbeats shown, the result is the address, " - ",
				// "<r>no messages</r>", ", " and then "<g>show heartbeats</g>".
				bool first_time = true;
				if (m_address != null)
				{
					b.Append(m_address.ToString());
				}
				else
				{
					// When no address is known this falls back to the node text, so Node must be
					// set.
					b.Append(Node.Text);
				}

				b.Append(" - ");

				// build messages
				if (m_show_messages == SHOW_STATUS.HIDE)
				{
					b.Append("<r>no messages</r>");
					first_time = false;
				}
				if (m_show_messages == SHOW_STATUS.SHOW)
				{
					b.Append("<g>show messages (source)</g>");
					first_time = false;
				}
				
				if (m_show_target_messages == SHOW_STATUS.SHOW)
				{
					if (first_time == false)
					{
						b.Append(", ");
					}
					b.Append("<g>show messages (target)</g>");
					first_time = false;
				}                   

				// append a comma if we have already talked about messages
				if (m_show_heartbeats == SHOW_STATUS.HIDE)
				{
					if (first_time == false)
					{
						b.Append(", ");
					}
					b.Append("<r>no heartbeats</r>");
				}
				if (m_show_heartbeats == SHOW_STATUS.SHOW)
				{
					if (first_time == false)
					{
						b.Append(", ");
					}
					b.Append("<g>show heartbeats</g>");
				}
			}
			return b.ToString();
		}
		
		
		// property to determine whether this is the leaf node at bottom of tree
		public bool IsLeafInstanceNode
		{
			get
			{
				bool isLeaf = false;
				// Both branches test only UID.IsDeviceAddress, so child nodes never change the
				// result; a null UID gives false.
				if (Node.Nodes.Count == 0)
				{
					if (UID != null) isLeaf = UID.IsDeviceAddress; 
				}
				else
				{	// make bottom branchis bottom leaf
					if (UID != null) isLeaf = UID.IsDeviceAddress; 
				}
				return isLeaf;
			}
		}
		
		// property to determine whether this is the leaf node at bottom of tree
		public bool IsLeafSubaddressNode
		{
			get
			{
				bool isLeaf = false;
				// A node that has children never counts as a subaddress leaf.
				if (Node.Nodes.Count == 0)
				{
				    if (UID != null) isLeaf = UID.IsHardwareSubaddress;
				}
				return isLeaf;
			}
		}

		public static bool IsTheNodeLeafInstanceNode(TreeNode node)
		{
			// node.Tag must hold a DeviceTag, because any other type throws InvalidCastException.
			DeviceTag tag = (DeviceTag)node.Tag;
			return tag.IsLeafInstanceNode;
		}

		public static bool IsTheNodeLeafSubaddressNode(TreeNode node)
		{
			bool isLeaf = false;
			// Children are checked first, so the tag is cast only for childless nodes.
			if (node.Nodes.Count == 0)
			{
				DeviceTag tag = (DeviceTag)node.Tag;
				isLeaf = tag.IsLeafSubaddressNode;
			}
			return isLeaf;
		}
		
		// update node names to add additional information that the user wants to see
		public String BuildNodeName()
		{
			// Address must be set before a name is built.
			String txt = Address.LastInstance;
			// The extra 20 characters leave room for the UID and port suffixes.
			StringBuilder s = new StringBuilder(txt.Length+20); 
			
			s.Append(txt);

			if (this.ShowUID)
			{
				// UID must be set whenever ShowUID is on.
				s.AppendFormat(" ({0})", UID.ToString());
			}
			if (this.ShowPort)
			{
				// For example, a Port of 1234 appends " [1234]".
				s.AppendFormat(" [{0}]", Port);
			}
			return s.ToString();
		}
		
		// is that node scheduled to send another heartbeat yet?
		public bool HasExpired()
		{
			// no heart beat interval, never expires
			if (this.Interval > 0)
			{
				TimeSpan elapsed = DateTime.Now.Subtract(m_timestamp);
				// The total is built from whole-second components, so milliseconds are dropped.
				int elapsedInSeconds = elapsed.Seconds
					+ (elapsed.Minutes * 60)
					+ (((elapsed.Days * 24) + elapsed.Hours) * 60 * 60);
			
				// A tag expires only after more than two intervals; with an Interval of 60, 121
				// seconds expires and 120 does not.
				return (elapsedInSeconds > (Interval * 2) );
			}
			return false;
		}
		
		// mark node expired so next heartbeat update will clear it
		public void ForciblyExpireNow()
		{
			// Moving the timestamp back 24 hours (86400 seconds) expires any tag whose Interval is
			// positive and below 43200.
			this.TimeStamp = DateTime.Now.Subtract(new TimeSpan(24,0,0));
		}
	}               
}
