/*
 * Holds message nodes in a linked list and tracks a per-node flag; the bulk read and bulk clear
 * walk the list while locked on the list itself, which SyncRoot exposes so callers can lock on the
 * same object.
 */
using System.Collections.Generic;
using PRINOLOR.xAP.Framework.Windows;

namespace PRINOLOR.xAP.Applications.Viewer {
    public class xAPMessageNodeList : LinkedList<xAPMessageNode> {
        public xAPMessageNodeList(int initial_size) {
        }
        public List<xAPMessageNode> FlaggedItems {
            get {
                List<xAPMessageNode> retvals = new List<xAPMessageNode>();
                // Walking under the lock keeps the traversal consistent with code that locks
                // SyncRoot; the result is a new list, so later edits to this list leave it
                // unchanged.
                lock (this) {
                    LinkedListNode<xAPMessageNode> node = First;
                    while (node != null) {
                        xAPMessageNode tag = node.Value;
                        if (tag.Flagged)
                            retvals.Add(tag);
                        node = node.Next;
                    }
                }
                return retvals;
            }
        }

        public object SyncRoot {
            get { return this; }
        }

        public void ToggleFlag(xAPMessageNode tag) {
            tag.Flagged = ! tag.Flagged;
            AssertValid();
        }
        
        public void FlagEvent(xAPMessageNode tag, bool flagged) {
            tag.Flagged = flagged;
            AssertValid();
        }

        public void ClearFlaggedEvents() {
            lock (this) {
                LinkedListNode<xAPMessageNode> node = First;
                while (node != null) {
                    xAPMessageNode tag = node.Value;
                    // Every node is reset, including ones already unflagged; an empty list leaves
                    // the loop at once.
                    tag.Flagged = false;
                    node = node.Next;
                }
            }
        }

        private void AssertValid() {
        }
    }
}
