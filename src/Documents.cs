using System;
using System.Collections.Generic;

namespace ExcelPlus
{
    /// <summary>
    /// The open documents (Ins.docs).
    /// </summary>
    internal class Documents : List<Document>
    {
        /// <summary>
        /// An Id no open document has: one more than the largest.
        /// </summary>
        internal int GetCreateId
        {
            get
            {
                int id = 0;
                foreach (Document d in this)
                {
                    if (d.Id > id)
                    {
                        id = d.Id;
                    }
                }
                return id + 1;
            }
        }

        /// <summary>
        /// The open document with this full file name, or null.
        /// </summary>
        internal Document GetByFileName(string fullFileName)
        {
            foreach (Document d in this)
            {
                if (string.Equals(d.FullFileName, fullFileName, StringComparison.OrdinalIgnoreCase))
                {
                    return d;
                }
            }
            return null;
        }
    }
}
