/*
 * Groups header rows by the tree they bind to, keeping each row's level, and then reports every
 * repeated level within one tree as an error. TestTrees.Add only extends an existing tree: it
 * throws NullReferenceException for an unknown name, so callers check Exists and otherwise
 * construct a new TestTree with its first level and row.
 */
using System.Collections.Generic;

namespace ExcelPlus
{
    /// <summary>
    /// 表头保存时一颗树被哪些行（列）使用，以及各自的层次
    /// </summary>
    internal class TestTree
    {
        /// <summary>
        /// 树的名称
        /// </summary>
        public string TreeName;
        /// <summary>
        /// 层次（从1开始），与 Rows 一一对应
        /// </summary>
        public List<int> Levels = new List<int>(3);
        /// <summary>
        /// 表头网格的行号
        /// </summary>
        public List<int> Rows = new List<int>(3);

        public TestTree(string treeName, int level, int row)
        {
            TreeName = treeName;
            Add(level, row);
        }

        public void Add(int level, int row)
        {
            // Levels and Rows grow in step, so index i in both lists describes the same header
            // row.
            Levels.Add(level);
            Rows.Add(row);
        }
    }

    /// <summary>
    /// 检查表头中树的层次：同一颗树的同一层次只能绑定一列
    /// </summary>
    internal class TestTrees : List<TestTree>
    {
        /// <summary>
        /// 表头网格中“层次”所在的列
        /// </summary>
        const int nTreeLevel = 6;

        public bool Exists(string treeName)
        {
            return GetElementByName(treeName) != null;
        }

        /// <summary>
        /// 给已有的树添加一行
        /// </summary>
        public void Add(string treeName, int level, int row)
        {
            GetElementByName(treeName).Add(level, row);
        }

        TestTree GetElementByName(string treeName)
        {
            foreach (TestTree tree in this)
            {
                if (tree.TreeName == treeName)
                {
                    return tree;
                }
            }
            return null;
        }

        /// <summary>
        /// 同一颗树中层次重复的行记为错误，第一行不计
        /// </summary>
        public void Check(ref Errors errors)
        {
            foreach (TestTree tree in this)
            {
                // Index 0 is skipped because it cannot repeat an earlier entry. IndexOf returns
                // the first occurrence, so levels 1, 2, 1, 1 flag indexes 2 and 3. Each later
                // duplicate is reported, but never the first row that used the level.
                for (int i = 1; i < tree.Levels.Count; i++)
                {
                    if (tree.Levels.IndexOf(tree.Levels[i]) < i)
                    {
                        // The error points at the duplicate's header row, in the level column (6).
                        errors.AddElement("节点层次重复", tree.Rows[i], nTreeLevel);
                    }
                }
            }
        }
    }
}
