/*
 * Lists three block kinds with implicit values 0, 1 and 2.
 */
namespace Unity.IO.Compression {
    internal enum BlockType {
        Uncompressed,
        Static,
        Dynamic
    }
}
