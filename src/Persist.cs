using System.Runtime.InteropServices;

// The persisted types of the session file: each is read in place in the mapped file, and every
// offset it holds counts from the address of the field that holds it.
namespace nmpersist
{
    /// <summary>
    /// The persisted pointer: a self-relative 64-bit offset, 0 for none. Like Module1, the stored
    /// value is narrowed to int before it is added.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public unsafe struct Pointer
    {
        [FieldOffset(0)] public long RawVal;
        /// <summary>The same field read as a persisted string.</summary>
        [FieldOffset(0)] public String String;

        public long Ptr
        {
            get { fixed (Pointer* self = &this) return RawVal == 0 ? 0 : (long)self + (int)RawVal; }
        }
    }

    /// <summary>
    /// A persisted UTF-16 string: a self-relative offset to its characters, NUL-terminated. The
    /// operators take it by reference, so the offset is counted from the string where it lies.
    /// </summary>
    public unsafe struct String
    {
        public long RawVal;

        public bool IsNull
        {
            get { fixed (String* self = &this) return Module1.IsEmpty(self); }
        }

        public static implicit operator char*(in String s)
        {
            // Laid out as a Pointer, so it resolves the same way.
            fixed (String* self = &s) return (char*)((Pointer*)self)->Ptr;
        }

        public static bool operator ==(in String s, char* p) { return (char*)s == p; }
        public static bool operator !=(in String s, char* p) { return (char*)s != p; }
    }

    /// <summary>A persisted bit set: an offset to its 32-bit words and its number of bits.</summary>
    public struct BitSet
    {
        public Pointer words;
        public long count;
    }

    /// <summary>
    /// The record Module1.OpenMappedFile allocates: the file handle at +0, then the mapping handle
    /// and the view's address.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    public unsafe struct MemoryMappedFile
    {
        [FieldOffset(0)] public int file;
        [FieldOffset(4)] public int mapping;
        [FieldOffset(8)] public void* view;
    }

    /// <summary>Array of sessionFile.SourceLocation: offset to the first, count, stride.</summary>
    public unsafe struct cg
    {
        public Pointer elements;
        public ulong count;
        public uint stride;

        public ulong Count { get { return count; } }

        public sessionFile.SourceLocation* GetItem(ulong index)
        {
            fixed (cg* self = &this) return Module1.GetSourceLocation(self, index);
        }

        public struct array_iterator { }
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct cj { public struct array_iterator { } }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct cq { public struct array_iterator { } }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    public struct cr { public struct array_iterator { } }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct cy { public struct array_iterator { } }
    /// <summary>The five metric slots of a reporting block.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    public struct cl { }
    public struct dg { }
    public struct co { public struct cp { } }
    public struct cs { public struct ct { } }
    public struct cu { public struct cv { } }
    public struct cw { public struct cx { } }
    public struct cz { public struct da { } }
    public struct dx { public struct dy { } }
}
