// Stand-in for the profiler that records session files: lays records out with the library's own
// sessionFile types in one block of memory, then writes that block to a file.
using System;
using System.IO;
using System.Runtime.InteropServices;
using nmpersist;
using sessionFile;
using ContainerType = ZenvaVel.Analysis.SessionFile.MethodContainer.ContainerType;

namespace SessionRecorder
{
    /// <summary>
    /// A session file under construction. Records are zeroed and 8-byte aligned; the header, the
    /// root (session) container, the machine container and its Machine, and the process container
    /// and its Process are laid out from the start, root → machine → process.
    /// </summary>
    public sealed unsafe class SessionFileWriter : IDisposable
    {
        readonly byte* start;
        readonly int capacity;
        int used;

        public sessionFile.SessionFile* Header { get; }
        public sessionFile.MethodContainer* Root { get; }
        public sessionFile.MethodContainer* MachineContainer { get; }
        public sessionFile.Machine* Machine { get; }
        public sessionFile.MethodContainer* ProcessContainer { get; }
        public sessionFile.Process* Process { get; }

        /// <summary>
        /// Below version 25 the root container sits in the header at +96; from 25 on the header
        /// holds its offset from the start of the file.
        /// </summary>
        public SessionFileWriter(int version = sessionFile.SessionFile.CurrentVersion, int capacity = 1 << 20)
        {
            this.capacity = capacity;
            start = (byte*)NativeMemory.AllocZeroed((nuint)capacity);
            Header = (sessionFile.SessionFile*)Alloc(96 + sizeof(sessionFile.MethodContainer));
            Header->magic = sessionFile.SessionFile.MagicValue;
            Header->byteOrder = sessionFile.SessionFile.ByteOrderMark;
            Header->Revision = sessionFile.SessionFile.CurrentRevision;
            Header->encoding = sessionFile.SessionFile.Utf16Encoding;
            Header->Version = version;
            if (version < 25)
            {
                Root = (sessionFile.MethodContainer*)((byte*)Header + 96);
            }
            else
            {
                Root = New<sessionFile.MethodContainer>();
                Header->root = Offset(Root);
            }
            Root->Type = (int)ContainerType.Session;
            MachineContainer = AddChild(Root, (int)ContainerType.Machine);
            Machine = New<sessionFile.Machine>();
            Link(&MachineContainer->record, Machine);
            Link(&Machine->container, MachineContainer);
            Link(&Machine->miOffset, New<ModuleInfo>());
            ProcessContainer = AddChild(MachineContainer, (int)ContainerType.Process);
            Process = New<sessionFile.Process>();
            Link(&ProcessContainer->record, Process);
            Link(&Process->miOffset, New<ModuleInfo>());
        }

        /// <summary>A container of the given type as the parent's first child.</summary>
        public sessionFile.MethodContainer* AddChild(sessionFile.MethodContainer* parent, int type)
        {
            var list = New<sessionFile.MethodContainer.ChildList>();
            var child = New<sessionFile.MethodContainer>();
            child->Type = type;
            Link(&child->parentOffset, parent);
            list->count = 1;
            Link(&list->first, child);
            Link(&parent->children, list);
            return child;
        }

        public void* Alloc(int size)
        {
            int at = (used + 7) & ~7;
            if (at + size > capacity)
                throw new InvalidOperationException("The session file is larger than the writer's capacity.");
            used = at + size;
            return start + at;
        }

        public T* New<T>() where T : unmanaged
        {
            return (T*)Alloc(sizeof(T));
        }

        public T* NewArray<T>(int count) where T : unmanaged
        {
            return (T*)Alloc(sizeof(T) * count);
        }

        /// <summary>Points a persisted pointer at target (null for none).</summary>
        public static void Link(Pointer* field, void* target)
        {
            field->RawVal = target == null ? 0 : (long)target - (long)field;
        }

        /// <summary>Points a persisted pointer at a new NUL-terminated UTF-16 copy of text.</summary>
        public void Text(Pointer* field, string text)
        {
            char* chars = NewArray<char>(text.Length + 1);
            text.AsSpan().CopyTo(new Span<char>(chars, text.Length));
            Link(field, chars);
        }

        /// <summary>An array of source locations (nmpersist.cg) over the given lines, in order.</summary>
        public void SourceLocations(cg* array, params sessionFile.Line*[] lines)
        {
            var locations = NewArray<SourceLocation>(lines.Length);
            for (int i = 0; i < lines.Length; i++)
                Link(&locations[i].lineOffset, lines[i]);
            Link(&array->elements, locations);
            array->count = (ulong)lines.Length;
            array->stride = (uint)sizeof(SourceLocation);
        }

        public long Offset(void* record)
        {
            return (byte*)record - start;
        }

        public void Save(string path)
        {
            File.WriteAllBytes(path, new ReadOnlySpan<byte>(start, used).ToArray());
        }

        public void Dispose()
        {
            NativeMemory.Free(start);
        }
    }
}
