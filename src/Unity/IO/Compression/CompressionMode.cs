/*
 * Decompress is the default value 0, and Compress is 1.
 */
namespace Unity.IO.Compression {
    public enum CompressionMode {
        Decompress,
        Compress
    }
}
