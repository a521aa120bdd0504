/*
 * Drives ManagedEnumerableImpl over a native enumerable built here the way a library caller would
 * build one. The EnumerableBase and EnumeratorBase tables, holding unmanaged function pointers,
 * sit first in structs that also carry the record addresses. Each record address is file.Id plus
 * the record's offset in the writer, so the wrapper classes can read the records straight from the
 * opened file. The tests check foreach, Reset, the rules after Dispose and ordering by Compare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SessionRecorder;
using Xunit;

namespace ZenvaVel.Analysis.SessionFile.Tests
{
    public unsafe class EnumerableTests
    {
        // A native enumerable over record addresses, made as a caller of the library would.
        struct Enumerable { public sessionFile.EnumerableBase Base; public long* Records; public int Count; }
        struct Enumerator { public sessionFile.EnumeratorBase Base; public long* Records; public int Count; public int Index; }

        /// <summary>
        /// Counts Destruct calls; ThreadStatic keeps counts from tests on other threads apart.
        /// </summary>
        [ThreadStatic] static int destructed;

        [UnmanagedCallersOnly]
        static sessionFile.EnumeratorBase* GetEnumerator(sessionFile.EnumerableBase* b)
        {
            var e = (Enumerator*)NativeMemory.AllocZeroed((nuint)sizeof(Enumerator));
            e->Base.MoveNext = &MoveNext;
            e->Base.Current = &Current;
            e->Base.Reset = &Reset;
            e->Base.Destruct = &Destruct;
            e->Records = ((Enumerable*)b)->Records;
            e->Count = ((Enumerable*)b)->Count;
            // Starting at -1 makes the first MoveNext land on index 0; Reset returns to -1.
            e->Index = -1;
            return &e->Base;
        }

        [UnmanagedCallersOnly]
        static byte MoveNext(sessionFile.EnumeratorBase* b) { var e = (Enumerator*)b; return (byte)(++e->Index < e->Count ? 1 : 0); }
        [UnmanagedCallersOnly]
        static void* Current(sessionFile.EnumeratorBase* b) { var e = (Enumerator*)b; return (void*)e->Records[e->Index]; }
        [UnmanagedCallersOnly]
        static void Reset(sessionFile.EnumeratorBase* b) { ((Enumerator*)b)->Index = -1; }
        /// <summary>
        /// Only counts the call, so a test can check that one enumeration destroys exactly one
        /// enumerator.
        /// </summary>
        [UnmanagedCallersOnly]
        static void Destruct(sessionFile.EnumeratorBase* b) { destructed++; }

        static ManagedEnumerableImpl Over(long[] records)
        {
            var e = (Enumerable*)NativeMemory.AllocZeroed((nuint)sizeof(Enumerable));
            e->Base.GetEnumerator = &GetEnumerator;
            // Eight bytes per record address.
            e->Records = (long*)NativeMemory.Alloc((nuint)(8 * records.Length));
            records.CopyTo(new Span<long>(e->Records, records.Length));
            e->Count = records.Length;
            return new ManagedEnumerableImpl(&e->Base);
        }

        /// <summary>Three process records in an opened file, named a, b and c.</summary>
        static SessionFileWrapper ThreeProcesses(out long[] records)
        {
            using var w = new SessionFileWriter();
            var written = new List<long>();
            foreach (var name in new[] { "a", "b", "c" })
            {
                var p = w.New<sessionFile.Process>();
                w.Text(&p->userNameOffset, name);
                written.Add(w.Offset(p));
            }
            // The file is opened before the writer is disposed at the end of this method, and the
            // open file is what gets returned.
            var file = Sessions.Open(w);
            records = written.ConvertAll(o => file.Id + o).ToArray();
            return file;
        }

        [Fact]
        public void ForeachWrapsEachRecord()
        {
            using var file = ThreeProcesses(out var records);
            using var enumerable = Over(records);
            destructed = 0;
            var names = new List<string>();
            // Items come out as object: each is a long address, boxed.
            foreach (object id in enumerable)
                names.Add(new Process((long)id).UserName);
            Assert.Equal(new[] { "a", "b", "c" }, names);
            // Exactly one Destruct for the whole foreach.
            Assert.Equal(1, destructed);
        }

        [Fact]
        public void ResetStartsAgain()
        {
            using var file = ThreeProcesses(out var records);
            using var enumerable = Over(records);
            var e = enumerable.GetEnumerator();
            e.MoveNext();
            e.MoveNext();
            Assert.Equal(records[1], e.Current);
            e.Reset();
            Assert.True(e.MoveNext());
            Assert.Equal(records[0], e.Current);
            ((IDisposable)e).Dispose();
        }

        [Fact]
        public void CallAfterDisposeThrows()
        {
            // The address 1 is never read, because every call after Dispose throws before Current
            // could read it.
            var enumerable = Over(new long[] { 1 });
            var e = enumerable.GetEnumerator();
            ((IDisposable)e).Dispose();
            // After Dispose, MoveNext and Current both throw; after the enumerable itself is
            // disposed, GetEnumerator throws too.
            Assert.Equal("Do not call a method after Disposing", Assert.Throws<Exception>(() => e.MoveNext()).Message);
            Assert.Throws<Exception>(() => e.Current);
            enumerable.Dispose();
            Assert.Throws<Exception>(() => enumerable.GetEnumerator());
        }

        [Fact]
        public void CompareOrdersRecordsById()
        {
            using var w = new SessionFileWriter();
            var first = w.New<sessionFile.MethodMetaData>();
            var second = w.New<sessionFile.MethodMetaData>();
            using var file = Sessions.Open(w);
            var a = new MethodMetaData(Sessions.At(file, w, first));
            var b = new MethodMetaData(Sessions.At(file, w, second));
            // first was written before second, so it has the lower offset and the lower Id, and
            // Compare gives -1.
            Assert.Equal(-1, a.Compare(b));
            Assert.Equal(1, b.Compare(a));
            Assert.Equal(0, a.Compare(new MethodMetaData(Sessions.At(file, w, first))));
        }
    }
}
