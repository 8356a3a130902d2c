/*
 * Holds the program's tree views in a list and finds nodes in them by depth and text. GetNode
 * checks each top-level node, and for those shallower than the wanted level that have children it
 * hands the search to GetTreeNode. GetTreeNode walks the subtree depth-first and returns the first
 * node whose Text and Level both match. Trees carry an int id, GetCreateId gives out the next one,
 * and the remaining lookups find a tree by id or by TextAttribute.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ExcelPlus
{
    internal class MyTreeViews : List<MyTreeView>
    {
        /// <summary>
        /// Working slot for GetTreeNode. It is reset at the start of each call and so carries only
        /// the result of the most recent child search.
        /// </summary>
        System.Windows.Forms.TreeNode match;
        System.Windows.Forms.TreeNode found;
        protected internal System.Windows.Forms.TreeNode GetNode(MyTreeView treeView, int level, string text)
        {
            foreach (System.Windows.Forms.TreeNode node in treeView.Nodes)
            {
                // TreeNode.Level is 0 for root nodes, so a search for level 0 looks only at the
                // top level and never descends.
                if (node.Level == level && node.Text == text)
                {
                    return node;
                }
                else if (node.Level < level && node.Nodes.Count > 0)
                {
                    // found and match are shared fields, so these searches cannot run in parallel
                    // or overlap.
                    found = GetTreeNode(node, level, text);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        protected internal TreeNode GetNode(byte treeId, int level, string text)
        {
            // An unknown treeId makes GetElementById return null, and reading Nodes on it then
            // throws; the id must exist.
            MyTreeView treeView = GetElementById(treeId);
            foreach (System.Windows.Forms.TreeNode node in treeView.Nodes)
            {
                if (node.Level == level && node.Text == text)
                {
                    return node;
                }
                else if (node.Level < level && node.Nodes.Count > 0)
                {
                    found = GetTreeNode(node, level, text);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns node itself when it matches; otherwise it returns the first match found among
        /// its descendants in pre-order, or null.
        /// </summary>
        private TreeNode GetTreeNode(TreeNode node, int level, string text)
        {
            if (node == null)
            {
                return null;
            }
            if (node.Text == text && node.Level == level)
            {
                return node;
            }
            else
            {
                // Cleared before the loop so that a leaf with no children returns null instead of
                // a match left over from an earlier call.
                match = null;
                foreach (System.Windows.Forms.TreeNode child in node.Nodes)
                {
                    // No pruning by level happens here, so subtrees deeper than the wanted level
                    // are still walked until a hit.
                    match = GetTreeNode(child, level, text);
                    if (match != null)
                    {
                        // Stops at the first hit, so among nodes with the same text and level the
                        // earliest in tree order wins.
                        break;
                    }
                }
                return match;
            }


        }
        public void AddNode(MyTreeView treeView, string parent, string text, byte level)
        {
            treeView.AddNode(parent, text, level);
        }
        public void DeleteNode(MyTreeView treeView, byte level, string text)
        {
        }
        public void ModifyNode(MyTreeView treeView, byte level, string text)
        {
        }

        /// <summary>
        /// 从集合中移除指定id元素
        /// </summary>
        /// <param name="id"></param>
        protected internal void RemoveElementById(int id)
        {
            // Removes only the first tree with that id. Returning straight after Remove matters,
            // because continuing a foreach over a List after removing from it throws
            // InvalidOperationException.
            foreach (MyTreeView myTreeView in this)
            {
                if (myTreeView.id == id)
                {
                    this.Remove(myTreeView);
                    return;
                }
            }
        }

        /// <summary>
        /// 通过id来查找对象
        /// </summary>
        /// <param name="id">列/行id</param>
        /// <returns>所要查找的对象</returns>
        protected internal MyTreeView GetElementById(int id)
        {
            foreach (MyTreeView element in this)
            {
                if (id == element.id)
                {
                    return element;
                }
            }
            // Returns null when no tree has the id.
            return null;
        }

        /// <summary>
        /// 判断序列中是否存在某一元素
        /// </summary>
        /// <param name="text">文本</param>
        /// <returns>是否存在</returns>
        protected internal int ExistsElement(string text)
        {
            foreach (MyTreeView element in this)
            {
                if (element.TextAttribute == text)
                {
                    // Returns the id of the first tree whose TextAttribute equals text, or -1 when
                    // none does.
                    return element.id;
                }
            }
            return -1;
        }

        /// <summary>
        /// 新树的id：最大id加1，从1开始（TreeId 0表示没有树）
        /// </summary>
        protected internal int GetCreateId()
        {
            // An empty list yields 1, which keeps 0 free to mean no tree.
            int max = 0;
            foreach (MyTreeView element in this)
            {
                if (element.id > max)
                {
                    max = element.id;
                }
            }
            return max + 1;
        }

    }
}
