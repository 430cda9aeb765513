using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Windows
{
    /// <summary>
    /// The xAP network as a tree: root, then one node per address component (vendor, device, and
    /// the instance's components), ending in a leaf instance node per application instance (told
    /// apart by UID and port), with hardware subaddress nodes under it. Every node carries a
    /// DeviceTag; leaf instance and subaddress nodes are indexed by UID. Called on the UI thread.
    /// </summary>
    public class xAPAppTreeView : TreeView
    {
        private const int IMAGE_ROOT = 0;
        private const int IMAGE_VENDOR = 1;
        private const int IMAGE_DEVICE = 2;
        private const int IMAGE_SUBADDRESS = 3;
        /// <summary>
        /// A leaf instance node shows the idle pump; DevicesTreeView shows the active pump for a
        /// second on each heartbeat.
        /// </summary>
        protected const int IMAGE_PUMP = 4;
        protected const int IMAGE_ACTIVE_PUMP = 5;

        protected TreeNode m_root_node;
        private UID_FINDER m_uid_finder;
        private int m_devices_count;
        private int m_subaddress_count;

        public event MessageBarOutputHandler MessageBarOutput;
        public event EventHandler DevicesCountUpdated;
        public event EventHandler SubaddressCountUpdated;

        public xAPAppTreeView(string rootNodeTitle)
        {
            m_uid_finder = new UID_FINDER();

            // Blank placeholder art, one image per index above.
            ImageList images = new ImageList();
            for (int i = IMAGE_ROOT; i <= IMAGE_ACTIVE_PUMP; i++)
            {
                images.Images.Add(new Bitmap(1, 1));
            }
            ImageList = images;

            m_root_node = new TreeNode(rootNodeTitle, IMAGE_ROOT, IMAGE_ROOT);
            m_root_node.Tag = new DeviceTag(m_root_node);
            Nodes.Add(m_root_node);
        }

        public TreeNode RootNode
        {
            get { return m_root_node; }
        }

        public int DevicesCount
        {
            get { return m_devices_count; }
        }

        public int SubaddressCount
        {
            get { return m_subaddress_count; }
        }

        /// <summary>
        /// Finds or creates the nodes for the header's source. A heartbeat refreshes its leaf
        /// instance node (port, interval, time). Returns the subaddress node for a subaddress
        /// source, otherwise the leaf instance node.
        /// </summary>
        public TreeNode AddxAPplication(xAPHeaderBase header)
        {
            xAPHeartbeat hb = header as xAPHeartbeat;
            TreeNode node = FindxAPplication(header);
            if (node == null)
            {
                int port = (hb != null) ? hb.Port : xAPHeartbeat.UNKNOWN_PORT_NUMBER;
                xAPHeaderSource logical = new xAPHeaderSource(header.Source.LogicalName);
                xAPHeaderUID device_uid = header.UID.DeviceAddress;

                node = m_uid_finder.FindxAPplication(logical, device_uid, port);
                if (node == null)
                {
                    node = AddLeafInstanceNode(logical, device_uid, port);
                }
                if (header.UID.IsHardwareSubaddress)
                {
                    node = AddSubaddressNode(node, header.Source, header.UID);
                }
                UpdateCounts(false);
            }
            if (hb != null)
            {
                RefreshLeafInstanceNode(node, hb.Port, hb.Interval);
            }
            return node;
        }

        private TreeNode AddLeafInstanceNode(xAPHeaderSource logical, xAPHeaderUID device_uid, int port)
        {
            // One node per address component above the leaf: vendor, device, then any further
            // instance components.
            string[] components = logical.Value.Split(xAPAddressBase.COMPONENT_SEP);
            TreeNode parent = m_root_node;
            for (int depth = 1; depth < components.Length; depth++)
            {
                parent = FindOrAddPathNode(parent, components, depth);
            }

            TreeNode leaf = AddDeviceNode(parent, IMAGE_PUMP, logical, device_uid, port);
            if (ExpandNewDevicePath(leaf))
            {
                leaf.EnsureVisible();
            }
            return leaf;
        }

        private TreeNode AddSubaddressNode(TreeNode leaf, xAPAddressBase source, xAPHeaderUID uid)
        {
            TreeNode node = AddDeviceNode(leaf, IMAGE_SUBADDRESS, source, uid, xAPHeartbeat.UNKNOWN_PORT_NUMBER);
            if (ExpandNewHardwareSubaddressPath(node))
            {
                node.EnsureVisible();
            }
            return node;
        }

        /// <summary>
        /// A new node under parent carrying the DeviceTag of the address, registered with the UID
        /// finder.
        /// </summary>
        private TreeNode AddDeviceNode(TreeNode parent, int image, xAPAddressBase address, xAPHeaderUID uid, int port)
        {
            TreeNode node = new TreeNode();
            node.ImageIndex = node.SelectedImageIndex = image;
            DeviceTag tag = new DeviceTag(node, address, uid, port);
            node.Tag = tag;
            node.Text = tag.BuildNodeName();
            parent.Nodes.Add(node);
            m_uid_finder.AddxAPplication(node);
            return node;
        }

        /// <summary>
        /// The path node for the first depth components, under parent: an existing node with no
        /// UID and that partial address, or a new one.
        /// </summary>
        private TreeNode FindOrAddPathNode(TreeNode parent, string[] components, int depth)
        {
            string partial = string.Join(xAPAddressBase.COMPONENT_SEP.ToString(), components, 0, depth);
            TreeNode node = FindPathNode(parent, partial);
            if (node == null)
            {
                int image = (depth == 1) ? IMAGE_VENDOR : IMAGE_DEVICE;
                node = new TreeNode(components[depth - 1], image, image);
                node.Tag = new DeviceTag(node, new xAPHeaderSource(partial), null, xAPHeartbeat.UNKNOWN_PORT_NUMBER);
                parent.Nodes.Add(node);
            }
            return node;
        }

        private static TreeNode FindPathNode(TreeNode parent, string partial)
        {
            foreach (TreeNode child in parent.Nodes)
            {
                DeviceTag tag = child.Tag as DeviceTag;
                if (tag != null && tag.UID == null && tag.Address.CompareTo(partial) == 0)
                {
                    return child;
                }
            }
            return null;
        }

        public TreeNode FindxAPplication(xAPHeaderBase hb)
        {
            return m_uid_finder.FindxAPplication(hb);
        }

        public TreeNode FindxAPplication(xAPAddressBase address, xAPHeaderUID uid, int port)
        {
            return m_uid_finder.FindxAPplication(address, uid, port);
        }

        /// <summary>
        /// Removes the application's node (with any subaddress nodes under it) from the index and
        /// the tree, then the path nodes left empty, up to but not including the root.
        /// </summary>
        public void RemovexAPplication(xAPAddressBase address, xAPHeaderUID uid, int port)
        {
            TreeNode node = m_uid_finder.FindxAPplication(address, uid, port);
            if (node == null)
            {
                return;
            }
            m_uid_finder.RemovexAPplication(address, uid, port);

            TreeNode parent = node.Parent;
            node.Remove();
            while (parent != null && parent != m_root_node && parent.Nodes.Count == 0 && !IsLeafInstanceNode(parent))
            {
                TreeNode next = parent.Parent;
                parent.Remove();
                parent = next;
            }
            UpdateCounts(false);
        }

        /// <summary>
        /// Forgets every application: the root stays, with its DeviceTag.
        /// </summary>
        public void Reset()
        {
            m_root_node.Nodes.Clear();
            m_uid_finder = new UID_FINDER();
            UpdateCounts(true);
        }

        public bool IsLeafInstanceNode(TreeNode node)
        {
            return node != null && node.Tag is DeviceTag && DeviceTag.IsTheNodeLeafInstanceNode(node);
        }

        public bool IsLeafSubaddressNode(TreeNode node)
        {
            return node != null && node.Tag is DeviceTag && DeviceTag.IsTheNodeLeafSubaddressNode(node);
        }

        public bool HasExpired(TreeNode node)
        {
            DeviceTag tag = node.Tag as DeviceTag;
            return tag != null && tag.HasExpired();
        }

        /// <summary>
        /// Every node whose address matches the target, xAP wildcards included; empty when none.
        /// </summary>
        public List<TreeNode> FindTargetMatches(xAPTargetAddress target)
        {
            List<TreeNode> matches = new List<TreeNode>();
            AddTargetMatches(m_root_node, target, matches);
            return matches;
        }

        private void AddTargetMatches(TreeNode node, xAPTargetAddress target, List<TreeNode> matches)
        {
            DeviceTag tag = node.Tag as DeviceTag;
            if (tag != null && tag.Address != null && target.CompareAddressTo(tag.Address))
            {
                matches.Add(node);
            }
            foreach (TreeNode child in node.Nodes)
            {
                AddTargetMatches(child, target, matches);
            }
        }

        /// <summary>
        /// The filter text of every node that has a filter set, in tree order.
        /// </summary>
        public string[] GetFilterDescriptions()
        {
            List<string> lines = new List<string>();
            AddFilterDescriptions(m_root_node, lines);
            return lines.ToArray();
        }

        private void AddFilterDescriptions(TreeNode node, List<string> lines)
        {
            DeviceTag tag = node.Tag as DeviceTag;
            string text = (tag != null) ? tag.FilterText() : string.Empty;
            if (text.Length > 0)
            {
                lines.Add(text);
            }
            foreach (TreeNode child in node.Nodes)
            {
                AddFilterDescriptions(child, lines);
            }
        }

        /// <summary>
        /// Records a heartbeat on a leaf instance node: port, interval and time, and its name.
        /// </summary>
        protected virtual void RefreshLeafInstanceNode(TreeNode device_node, int port, int interval)
        {
            DeviceTag tag = (DeviceTag)device_node.Tag;
            tag.Port = port;
            tag.Interval = interval;
            tag.TimeStamp = DateTime.Now;
            device_node.Text = tag.BuildNodeName();
        }

        /// <summary>
        /// Whether a new leaf instance node is brought into view.
        /// </summary>
        protected virtual bool ExpandNewDevicePath(TreeNode instance_node)
        {
            return true;
        }

        /// <summary>
        /// Whether a new subaddress node is brought into view.
        /// </summary>
        protected virtual bool ExpandNewHardwareSubaddressPath(TreeNode hardware_sub_node)
        {
            return true;
        }

        protected void OnMessageBarOutput(string text)
        {
            if (MessageBarOutput != null)
            {
                MessageBarOutput(this, new xAPMessageBarEventArgs(text));
            }
        }

        /// <summary>
        /// Recounts leaf instance and subaddress nodes and raises the event of each count that
        /// changed, or of both when forced.
        /// </summary>
        private void UpdateCounts(bool force)
        {
            int devices = 0;
            int subaddresses = 0;
            CountNodes(m_root_node, ref devices, ref subaddresses);

            bool devices_changed = force || devices != m_devices_count;
            bool subaddresses_changed = force || subaddresses != m_subaddress_count;
            m_devices_count = devices;
            m_subaddress_count = subaddresses;
            if (devices_changed && DevicesCountUpdated != null)
            {
                DevicesCountUpdated(this, EventArgs.Empty);
            }
            if (subaddresses_changed && SubaddressCountUpdated != null)
            {
                SubaddressCountUpdated(this, EventArgs.Empty);
            }
        }

        private void CountNodes(TreeNode node, ref int devices, ref int subaddresses)
        {
            foreach (TreeNode child in node.Nodes)
            {
                if (IsLeafInstanceNode(child))
                {
                    devices++;
                }
                else if (IsLeafSubaddressNode(child))
                {
                    subaddresses++;
                }
                CountNodes(child, ref devices, ref subaddresses);
            }
        }
    }
}
