using System;
using System.IO;

namespace NPOI.POIFS.Storage
{
    /// <summary>
    /// A Big Block (that is a regular large block)
    /// </summary>
    public abstract class BigBlock : BlockWritable, IDisposable
    {
        #region BlockWritable Members

        /// <summary>
        /// Write the storage to an OutputStream
        /// </summary>
        /// <param name="stream">the stream to which the stored data should be written</param>
        internal abstract void WriteData(Stream stream);

        #endregion

        /// <summary>
        /// Write the block's data to an OutputStream
        /// </summary>
        /// <param name="stream">the stream to which the stored data should be written</param>
        /// <param name="data">the data to write</param>
        protected void WriteData(Stream stream, byte[] data)
        {
            // Writes the whole array, so a subclass must pass exactly one block's bytes.
            stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Delegates to the abstract WriteData, so each subclass decides what one block contains.
        /// </summary>
        public void WriteBlocks(Stream stream)
        {
            this.WriteData(stream);
        }

        /// <summary>
        /// Cleanup Method that Closes all resources used by this object
        /// </summary>
        public abstract void Dispose();
    }
}
