/*
 * Extends the WinForms TreeView with lookups by level and text, whole-tree expand and collapse,
 * cloning, and a byte id plus text attribute, and saves and loads lists of these trees in a binary
 * stream. Each tree record is a 31-byte skip, the id byte, a length byte, up to 255 characters of
 * text, then a BinaryFormatter graph of the top nodes. WriteTrees writes nodes through
 * TreeNodeSurrogate, and ReadTrees reads them back with TreeBinder limiting the types it will
 * build. The writer and reader must keep the same record layout and order.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;

namespace ExcelPlus
{
    public class MyTreeView : System.Windows.Forms.TreeView, ICloneable
    {
        /// <summary>
        /// Scratch fields for the recursive search; match is reset at each GetTreeNode call and
        /// ends up holding the first hit found below the node passed in.
        /// </summary>
        TreeNode found, match;

        /// <summary>
        /// Stored as a single byte in each tree record, so it ranges from 0 to 255.
        /// </summary>
        protected internal byte id;
        string text;

        public MyTreeView()
		{
            HotTracking = true;
        }

        /// <summary>
        /// Walks the top nodes in order and returns the first node whose level and text both match,
        /// or null. A matching top node is returned directly; otherwise only top nodes with
        /// children that sit above the wanted level are searched depth first.
        /// </summary>
        protected internal TreeNode GetNode(int level, string text)
        {
            foreach (TreeNode node in Nodes)
            {
                if (node.Level == level && node.Text == text)
                    return node;
                if (node.Level < level && node.Nodes.Count > 0)
                {
                    found = GetTreeNode(node, level, text);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first, pre-order search from node: the first match in child order wins, and the
        /// rest of the subtree is not visited. Returns null for a null node or when nothing
        /// matches.
        /// </summary>
        protected TreeNode  GetTreeNode(TreeNode node, int level, string text)
{
if (node == null)
return null;
if (node.Text == text && node.Level == level)
return node;
match = null;
foreach(TreeNode child in node.Nodes)
{
match = GetTreeNode(child, level, text);
if (match != null)
break;
}
return match;
}


        protected internal void ExpandTree()
        {
            // BeginUpdate and EndUpdate keep the control from repainting once for each expanded
            // node.
            BeginUpdate();
            foreach (TreeNode node in Nodes)
                if (node.Nodes.Count > 0)
                    node.ExpandAll();
            EndUpdate();
        }

        /// <summary>
        /// ignoreChildren is passed straight to TreeNode.Collapse; only top nodes that have
        /// children are collapsed.
        /// </summary>
        protected internal void CollapseTree(bool ignoreChildren)
        {
            BeginUpdate();
            foreach (TreeNode node in Nodes)
                if (node.Nodes.Count > 0)
                    node.Collapse(ignoreChildren);
            EndUpdate();
        }

        /// <summary>
        /// Copies the id and text attribute and adds a clone of each top node; other TreeView
        /// settings keep the new control's defaults.
        /// </summary>
        public object Clone()
        {
            MyTreeView t = new MyTreeView();
            t.id = id;
            t.text = text;
            foreach (TreeNode node in Nodes)
                t.Nodes.Add((TreeNode)node.Clone());
            return t;
        }

        protected internal string TextAttribute
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
            }

        }

        /// <summary>
        /// Adds text as a top node when level is 0; otherwise finds the first node at level - 1
        /// whose text is parent and adds text under it. Example: AddNode("A", "B", 1) calls
        /// GetNode(0, "A") and adds B as that node's child. If no such node exists, nothing is
        /// added and no error is raised.
        /// </summary>
        public void AddNode(string parent, string text, byte level)
        {
            if(level == 0)
            {
                Nodes.Add(text);
                return;
            }
            TreeNode node = GetNode(level - 1, parent);
            if(node != null)
                node.Nodes.Add(text);
        }

        public void DeleteNode(byte level, string text)
        {

        }

        public void ModifyNode(byte level, string text)
        {

        }

    }


    internal class WriteReadTrees
    {
        /// <summary>
        /// Writes each tree in enumeration order and returns 0. If a node graph cannot be
        /// serialized, it shows the exception and returns -1; records already written stay in the
        /// stream.
        /// </summary>
        protected internal static int WriteTrees(MyTreeViews trees, System.IO.BinaryWriter br)
        {
            ArrayList topNodes = new ArrayList();
            BinaryFormatter bf = new BinaryFormatter();
            SurrogateSelector ss = new SurrogateSelector();
            // The surrogate applies to every TreeNode in the graph, so children are written with
            // the key names that TreeNode's own deserialisation reads.
            ss.AddSurrogate(typeof(TreeNode), new StreamingContext(StreamingContextStates.All), new TreeNodeSurrogate());
            bf.SurrogateSelector = ss;
            foreach(MyTreeView t in trees)
            {
                // Moves 31 bytes ahead without writing them; ReadTrees skips the same 31 bytes.
                br.BaseStream.Seek(31, SeekOrigin.Current);
                br.Write(t.id);
                // A null attribute is replaced on the tree itself so that its length and
                // characters can be written.
                if (t.TextAttribute == null)
                    t.TextAttribute = "";
                // The length byte counts characters and is capped at 255; longer text is cut to
                // its first 255 characters.
                br.Write((byte)Math.Min(t.TextAttribute.Length, 255));
                br.Write(t.TextAttribute.ToCharArray(), 0, Math.Min(t.TextAttribute.Length, 255));
                // The same list is reused for every tree, so it is cleared before being filled
                // with this tree's top nodes.
                topNodes.Clear();
                foreach(TreeNode node in t.Nodes)
                {
                    topNodes.Add(node);
                }
                try
                {
                    bf.Serialize(br.BaseStream, topNodes);
                }
                catch(SerializationException e)
                {
                    MessageBox.Show(e.ToString(), "ExcelPlus", MessageBoxButtons.OK,
                     MessageBoxIcon.Question);
                    return -1;
                }
                
            }
            return 0;
        }

        /// <summary>
        /// Reads count records in the layout WriteTrees produces and appends each finished tree to
        /// trees. Returns 0, or -1 after showing the exception on a serialization error; trees read
        /// before the failure remain in trees.
        /// </summary>
        internal static int ReadTrees(MyTreeViews trees, System.IO.BinaryReader br, byte count)
        {
            BinaryFormatter bf = new BinaryFormatter { Binder = new TreeBinder() };
            MyTreeView t;
            ArrayList topNodes;
            object deserialized = null;
            for(int i = 0; i < count; i++)
            {
                t = new MyTreeView();
                br.BaseStream.Seek(31, SeekOrigin.Current);
                t.id = br.ReadByte();
                // The length byte is read first and gives the number of characters to read for the
                // attribute.
                t.TextAttribute = new string(br.ReadChars(br.ReadByte()));
                try
                {
                    deserialized = bf.Deserialize(br.BaseStream);
                }
                catch(SerializationException e)
                {
                    MessageBox.Show(e.ToString(), "ExcelPlus", MessageBoxButtons.OK,
                     MessageBoxIcon.Question);
                    return -1;
                }
                topNodes = deserialized as ArrayList;
                // Each deserialized top node is added to the new tree in the order it was written.
                foreach(TreeNode node in topNodes)
                {
                    t.Nodes.Add(node);
                }
                trees.Add(t);
            }
            return 0;
        }
    }

    /// <summary>
    /// Writes a TreeNode with the key names TreeNode's deserialisation constructor reads ("Text",
    /// "IsChecked", "ImageIndex", "SelectedImageIndex", "ChildCount", "children"+i), so the child
    /// nodes come back under Mono as well as under .NET. Reading needs no surrogate.
    /// </summary>
    internal class TreeNodeSurrogate : ISerializationSurrogate
    {
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
            TreeNode node = (TreeNode)obj;
            info.AddValue("Text", node.Text);
            info.AddValue("IsChecked", node.Checked);
            info.AddValue("ImageIndex", node.ImageIndex);
            info.AddValue("SelectedImageIndex", node.SelectedImageIndex);
            // ChildCount tells the reader how many "children" + i entries follow.
            info.AddValue("ChildCount", node.Nodes.Count);
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                info.AddValue("children" + i, node.Nodes[i], typeof(TreeNode));
            }
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            // The formatter in ReadTrees sets no surrogate selector, so reading never reaches this
            // method.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Lets the tree reader make only what WriteTrees writes, the list of top nodes and the nodes;
    /// any other type in the file stops the read as a damaged tree does.
    /// </summary>
    internal class TreeBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(ArrayList).FullName) return typeof(ArrayList);
            if (typeName == typeof(TreeNode).FullName) return typeof(TreeNode);
            // ReadTrees catches this exception, shows it and returns -1.
            throw new SerializationException(typeName);
        }
    }
}
