/*
 * Indexes the TreeNodes that stand for xAP applications, so that a node can be found from a source
 * address, UID and port without walking the tree. UID_FINDER keeps a Hashtable from a UID key to a
 * UID_BUCKET. Each bucket holds UID_BUCKET_ENTRY wrappers whose address, UID and port are read
 * live from the node's DeviceTag. Nodes must be registered with AddxAPplication before the find
 * and remove calls can see them. Removal walks a node's whole subtree and drops each bucket that
 * becomes empty.
 */
using System;
using System.Collections;

using System.Windows.Forms;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Windows
{
    public class UID_FINDER : IUIDNodesLookup, INodeFinder
    {
        /// <summary>
        /// Maps a UID key to the UID_BUCKET holding every registered node with that UID;
        /// AddxAPplication creates entries and RemoveNode deletes them.
        /// </summary>
        private Hashtable m_table;
        public UID_FINDER()
        {
            m_table = new Hashtable();
        }
        private Hashtable Table { get { return m_table; } }
        public bool IsEmpty { get { return m_table.Count == 0; } }

        /// <summary>
        /// Takes the source and UID from the header, and the port only when the header is a
        /// heartbeat. Other header kinds search with UNKNOWN_PORT_NUMBER. A heartbeat port below
        /// that constant is raised to it, so the bucket search never sees a smaller value.
        /// </summary>
        public TreeNode FindxAPplication(xAPHeaderBase hb)
        {
            if (hb == null)
            {
                throw new ArgumentNullException("hb");
            }
            int port = xAPHeartbeat.UNKNOWN_PORT_NUMBER;
            if (hb is xAPHeartbeat)
            {
                port = (hb as xAPHeartbeat).Port;
            }
            if (port < xAPHeartbeat.UNKNOWN_PORT_NUMBER)
            {
                port = xAPHeartbeat.UNKNOWN_PORT_NUMBER;
            }
            return FindxAPplication(hb.Source, hb.UID, port);
        }

        /// <summary>
        /// Returns null when no bucket exists for the UID or when no entry in it matches; the
        /// bucket decides how strictly the port must match. Unlike FindUIDBucket, this does not
        /// check that the UID is valid before the lookup.
        /// </summary>
        public TreeNode FindxAPplication(xAPAddressBase address, xAPHeaderUID uid, int port)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            if (uid == null)
            {
                throw new ArgumentNullException("uid");
            }
            TreeNode found_node = null;
            UID_BUCKET found_bucket = (UID_BUCKET)Table[uid.UID];
            if (found_bucket != null)
            {
                found_node = found_bucket.Find(address, uid, port);
            }
            return found_node;
        }

        /// <summary>
        /// Returns the bucket stored under the UID's string form, or null if none is registered. A
        /// null or invalid UID throws instead of returning null.
        /// </summary>
        private UID_BUCKET FindUIDBucket(xAPHeaderUID uid)
        {
            if (uid == null)
            {
                throw new ArgumentNullException("uid");
            }
            if (!uid.IsValid())
            {
                throw new ArgumentException("Invalid hunt UID", "uid");
            }
            return (UID_BUCKET)Table[uid.ToString()];
        }

        /// <summary>
        /// The node's Tag must be a DeviceTag, or the cast throws. The tag's UID picks the bucket,
        /// and a new bucket is stored under the UID string the first time that UID is seen. The
        /// bucket does not check for duplicates, so adding the same node twice leaves two entries.
        /// </summary>
        public void AddxAPplication(TreeNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            if (node.Tag == null)
            {
                throw new ArgumentException("The TreeNode has no tag object assigned", "node");
            }
            DeviceTag tag = (DeviceTag)node.Tag;
            UID_BUCKET found_bucket = FindUIDBucket(tag.UID);
            if (found_bucket != null)
            {
                found_bucket.Add(node);
            }
            else
            {
                found_bucket = new UID_BUCKET();
                found_bucket.Add(node);
                Table.Add(tag.UID.ToString(), found_bucket);
            }
        }
        /// <summary>
        /// Removes the matching node and, through RemoveNode, all its descendants from the index. A
        /// missing bucket or node is ignored without error. The TreeNodes themselves stay in any
        /// tree they belong to.
        /// </summary>
        public void RemovexAPplication(xAPAddressBase address, xAPHeaderUID uid, int port)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            if (uid == null)
            {
                throw new ArgumentNullException("uid");
            }
            if (!uid.IsValid())
            {
                throw new ArgumentException("Invalid hunt UID", "uid");
            }
            UID_BUCKET found_node_bucket = FindUIDBucket(uid);
            if (found_node_bucket != null)
            {
                TreeNode tn = found_node_bucket.Find(address, uid, port);
                if (tn != null)
                {
                    RemoveNode(tn);
                }
            }
        }
        /// <summary>
        /// Children are removed from the index first, depth first, so none of a removed device's
        /// child nodes stay findable. Nodes without a tag or UID are skipped. A present but invalid
        /// UID makes FindUIDBucket throw partway through the walk.
        /// </summary>
        private void RemoveNode(TreeNode node)
        {
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode subnode in node.Nodes)
                {
                    RemoveNode(subnode);
                }
            }
            DeviceTag tag = null;
            if (node.Tag != null)
            {
                tag = (DeviceTag)node.Tag;
            }
            if (tag != null && tag.UID != null)
            {
                UID_BUCKET found_bucket = FindUIDBucket(tag.UID);
                if (found_bucket != null)
                {
                    found_bucket.Remove(node);
                    if(found_bucket.IsEmpty)
                    {
                        // The bucket is empty, so drop its hashtable entry
                        Table.Remove(tag.UID.ToString());
                    }
                }
            }
        }
    }
    /// <summary>
    /// Wraps one indexed TreeNode. Address, UID and Port read the node's current Tag on every call,
    /// so they follow later changes to that tag. A null tag yields null, null and
    /// UNKNOWN_PORT_NUMBER.
    /// </summary>
    public class UID_BUCKET_ENTRY
    {
        private TreeNode m_node;
        public UID_BUCKET_ENTRY(TreeNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            m_node = node;
        }
        public TreeNode Node
        {
            get { return m_node; }
        }
        public DeviceTag Tag
        {
            get
            {
                // Throws InvalidCastException if the node's Tag holds anything other than a
                // DeviceTag.
                return (DeviceTag)Node.Tag;
            }
        }
        public xAPAddressBase Address
        {
            get
            {
                DeviceTag ta = Tag;
                if (ta != null) return ta.Address;
                else
                    return null;
            }
        }
        public xAPHeaderUID UID
        {
            get
            {
                DeviceTag ta = Tag;
                if (ta != null) return ta.UID;
                else
                    return null;
            }
        }
        public int Port
        {
            get
            {
                DeviceTag ta = Tag;
                if (ta != null) return ta.Port;
                else
                    return xAPHeartbeat.UNKNOWN_PORT_NUMBER;
            }
        }
    }
    /// <summary>
    /// Holds the entries for one UID key in insertion order; the list starts with capacity for one
    /// entry.
    /// </summary>
    public class UID_BUCKET
    {
        private ArrayList m_nodes;
        public UID_BUCKET()
        {
            m_nodes = new ArrayList(1);
        }
        public bool IsEmpty { get { return m_nodes.Count == 0; } }
        public bool IsNotEmpty { get { return !IsEmpty; } }

        public TreeNode Find(xAPAddressBase address, xAPHeaderUID uid, int port)
        {
            UID_BUCKET_ENTRY entry = FindEntry(address, uid, port);
            TreeNode found_node = null;
            if (entry != null)
            {
                found_node = entry.Node;
            }
            return found_node;
        }
        /// <summary>
        /// Returns the first matching entry in insertion order, or null. A device-address UID
        /// considers only leaf instance nodes, and any other UID considers only leaf subaddress
        /// nodes; in both cases the address must compare equal. For a device address, equal ports
        /// match on UID, and two different positive ports skip the entry. When either port is zero
        /// or below, the entry falls through to the plain UID check. Example: port 0 against an
        /// entry on 3640 matches on UID alone, while 3639 against 3640 is skipped. Each considered
        /// entry must have a tag, since entry.Tag is dereferenced.
        /// </summary>
        private UID_BUCKET_ENTRY FindEntry(xAPAddressBase address, xAPHeaderUID uid, int port)
        {
            UID_BUCKET_ENTRY found_entry = null;
            bool find_logical_address = uid.IsDeviceAddress;
            foreach (UID_BUCKET_ENTRY entry in m_nodes)
            {
                if((find_logical_address && entry.Tag.IsLeafInstanceNode) || (!find_logical_address && entry.Tag.IsLeafSubaddressNode))
                { 
                    if (address.CompareAddressTo(entry.Address))
                    {
                        if (find_logical_address)
                        {
                            if (port == entry.Port)
                            {
                                if (entry.UID.CompareTo(uid) == 0)
                                {
                                    return entry;
                                }
                            }
                            else if (port > 0 && entry.Port > 0)
                            {
                                // Let's assume these are two instances of a logical device that have the
                                // same source but different ports. I.e. different instances
                                continue;
                            }
                        }
                        // If we got here then we're fine with port numbers.
                        if (entry.UID.CompareTo(uid) == 0)
                        {
                            return entry;
                        }
                    }
                }
            }
            return found_entry;
        }

        public void Add(TreeNode node)
        {
            UID_BUCKET_ENTRY entry = new UID_BUCKET_ENTRY(node);
            m_nodes.Add(entry);
        }

        /// <summary>
        /// Finds the entry again from the node's tag values, so it removes the first entry matching
        /// that address, UID and port; this need not be the entry wrapping this very node. Returns
        /// false when nothing matches.
        /// </summary>
        public bool Remove(TreeNode node)
        {
            bool removed = true;
            DeviceTag ta = (DeviceTag)node.Tag;
            UID_BUCKET_ENTRY found_entry = FindEntry(ta.Address, ta.UID, ta.Port);
            if (found_entry != null)
            {
                m_nodes.Remove(found_entry);
            }
            else
            {
                removed = false;
            }
            return removed;
        }
    }
}
