/*
 * Pairs a socket with a byte buffer whose size is fixed at construction.
 */
using System.Net.Sockets;

namespace DalviVia
{
    public class AsyncObject
    {
        #region variables

        public byte[] Buffer;
        public Socket WorkingSocket;
        public readonly int BufferSize;
        #endregion

        public AsyncObject(int bufferSize)
        {
            BufferSize = bufferSize;
            Buffer = new byte[BufferSize];
        }
        public void ClearBuffer()
        {
            // Zeroes the buffer up to BufferSize, its length at construction.
            System.Array.Clear(Buffer, 0, BufferSize);
        }
    }
}
