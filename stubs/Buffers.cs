// Stand-in for the Windows Runtime API's event delegate and byte buffers (Windows.Foundation,
// Windows.Storage.Streams, Windows.Security.Cryptography and the AsBuffer extension of
// System.Runtime.InteropServices.WindowsRuntime): only the members that BLEMeasure calls.
using System.Text;
using Windows.Storage.Streams;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
    }

    internal sealed class ByteBuffer : IBuffer
    {
        internal ByteBuffer(byte[] bytes)
        {
            Bytes = bytes;
        }

        internal byte[] Bytes { get; }
    }
}

namespace Windows.Security.Cryptography
{
    public enum BinaryStringEncoding
    {
        Utf8,
    }

    public static class CryptographicBuffer
    {
        public static IBuffer ConvertStringToBinary(string value, BinaryStringEncoding encoding)
        {
            return new ByteBuffer(Encoding.UTF8.GetBytes(value));
        }

        public static void CopyToByteArray(IBuffer buffer, out byte[] value)
        {
            value = buffer == null ? null : (byte[])((ByteBuffer)buffer).Bytes.Clone();
        }
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    public static class WindowsRuntimeBufferExtensions
    {
        public static IBuffer AsBuffer(this byte[] source)
        {
            return new ByteBuffer(source);
        }
    }
}
