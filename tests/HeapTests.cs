/*
 * Builds heap-snapshot records in memory with SessionFileWriter, opens them through Sessions, and
 * checks that the Instance, ClassMetaData and Referrer wrappers read each field back. Every test
 * runs in the same order: it creates and fills records through the writer, links pointers between
 * them, opens the file, and then wraps a record located by Sessions.At. A record's identity is
 * checked as file.Id plus the record's writer offset, so a wrapped pointer can be compared without
 * reading through it. The Class and Instance helpers use the writer passed in, so their records
 * land in the same file.
 */
using System;
using System.Linq;
using SessionRecorder;
using Xunit;

namespace ZenvaVel.Analysis.SessionFile.Tests
{
    public unsafe class HeapTests
    {
        /// <summary>
        /// Makes a class record in namespace App.Model whose reference field names are kept in a
        /// separate array of text pointers. numReferenceField is set to that array's length so the
        /// reader knows how many names follow; with no names the array has zero length.
        /// </summary>
        static sessionFile.ClassMetaData* Class(SessionFileWriter w, string name, params string[] referenceFields)
        {
            var c = w.New<sessionFile.ClassMetaData>();
            w.Text(&c->className, name);
            w.Text(&c->namespace_, "App.Model");
            c->numReferenceField = (ulong)referenceFields.Length;
            var names = w.NewArray<nmpersist.Pointer>(referenceFields.Length);
            for (int i = 0; i < referenceFields.Length; i++)
                w.Text(&names[i], referenceFields[i]);
            SessionFileWriter.Link(&c->referenceFieldNames, names);
            return c;
        }

        /// <summary>
        /// Makes an instance linked to class c, which may be null. The default color 17 is the
        /// number the InstanceName tests expect after the '#'.
        /// </summary>
        static sessionFile.Instance* Instance(SessionFileWriter w, sessionFile.ClassMetaData* c, long color = 17)
        {
            var i = w.New<sessionFile.Instance>();
            SessionFileWriter.Link(&i->cls, c);
            i->color = color;
            return i;
        }

        [Fact]
        public void InstanceReadsItsRecord()
        {
            using var w = new SessionFileWriter();
            var c = Class(w, "Order", "customer", "lines", "total", "next");
            var parent = Instance(w, c);
            var i = Instance(w, c);
            SessionFileWriter.Link(&i->private_parent, parent);
            w.Text(&i->toString, "Order 5");
            i->invCount = 4;
            i->size = 64;
            i->private_reference_size = 256;
            i->depthInGraph = 3;
            i->numberLeakedReferrers = 2;
            i->privateReferencesObjectCount = 6;
            var trace = w.New<sessionFile.CallTrace>();
            SessionFileWriter.Link(&i->allocation_point, trace);
            // Fields 1 and 3 of the four hold references.
            var words = w.New<uint>();
            *words = 0b1010;
            // Bits 1 and 3 of 0b1010 are set, so out-reference 0 is field 1 ("lines") and
            // out-reference 1 is field 3 ("next"). The k-th out-reference takes the name of the
            // k-th set bit, not the name of field k.
            SessionFileWriter.Link(&i->referenceBits.words, words);
            i->referenceBits.count = 4;
            using var file = Sessions.Open(w);
            var inst = new Instance(Sessions.At(file, w, i));
            Assert.Equal(file.Id + w.Offset(parent), inst.PrivateParentId);
            Assert.Equal("App.Model", inst.Namespace);
            Assert.Equal("Order", inst.ClassName);
            Assert.Equal(file.Id + w.Offset(c), inst.Class.Id);
            // InReferencesCount is read from invCount, which is set to 4 above.
            Assert.Equal(4, inst.InReferencesCount);
            Assert.Equal("lines", inst.GetFieldNameForOutReference(0));
            Assert.Equal("next", inst.GetFieldNameForOutReference(1));
            Assert.Equal("Order 5", inst.JToString);
            Assert.Equal(64, inst.Size);
            Assert.Equal(256, inst.PrivateReferencesSize);
            Assert.Equal(17, inst.Color);
            Assert.Equal(file.Id + w.Offset(trace), inst.AllocationSite.Id);
            Assert.Equal(3ul, inst.DepthInGraph);
            Assert.Equal(2, inst.NumberLeakedReferrers);
            Assert.Equal(6, inst.PrivateReferencesObjectCount);
        }

        [Fact]
        public void EachFlagIsItsOwnBit()
        {
            // The names are listed in the same order as the InstanceFlags values returned by
            // Enum.GetValues, so properties[k] is the one property that must be true for flags[k].
            string[] properties =
            {
                "IsRoot", "HasPrivateParent", "IsPartOfCycle", "IsCycleHead", "Unreachable", "IsLeaked",
                "CanTrustClassFields", "IsArray", "IsReferenceObject", "IsUserObject", "ToStringStartsWithClassName",
                "NoPrivateParent", "IsPoeticLicenseRoot", "HasUserObjectPrivateChildren", "HasDirectPrivateParent",
                "IsPrivateOnlyToCycle", "IsMeta", "ToStringImportant"
            };
            var flags = System.Enum.GetValues<sessionFile.InstanceFlags>();
            // Equal lengths keep the two lists aligned by index and make sure no flag goes
            // unchecked.
            Assert.Equal(properties.Length, flags.Length);
            using var w = new SessionFileWriter();
            // Pointer types cannot be generic type arguments, so each record address is kept as a
            // long and cast back when it is wrapped. Each record carries exactly one flag value.
            var records = flags.Select(f => { var i = w.New<sessionFile.Instance>(); i->flags = (uint)f; return (long)i; }).ToArray();
            using var file = Sessions.Open(w);
            for (int k = 0; k < flags.Length; k++)
            {
                var inst = new Instance(Sessions.At(file, w, (sessionFile.Instance*)records[k]));
                foreach (var p in properties)
                    Assert.True((p == properties[k]) == (bool)typeof(Instance).GetProperty(p).GetValue(inst), flags[k] + " " + p);
            }
        }

        [Theory]
        [InlineData(true, "<gcroot>")]
        [InlineData(false, "<no-class>")]
        public void InstanceWithoutClassIsLabelled(bool root, string label)
        {
            using var w = new SessionFileWriter();
            var i = Instance(w, null);
            // A record without a class is labelled by its Root flag: "<gcroot>" when the flag is
            // set and "<no-class>" otherwise, for both ClassName and Namespace.
            i->flags = root ? (uint)sessionFile.InstanceFlags.Root : 0u;
            using var file = Sessions.Open(w);
            var inst = new Instance(Sessions.At(file, w, i));
            Assert.Equal(label, inst.ClassName);
            Assert.Equal(label, inst.Namespace);
            Assert.Null(inst.Class);
        }

        [Fact]
        public void InstanceNameHasThreeForms()
        {
            using var w = new SessionFileWriter();
            var c = Class(w, "Order");
            var plain = Instance(w, c);
            var text = Instance(w, c);
            // With u set, the name is the class, '#', the color, ':' and the text, e.g.
            // "Order#17:open"; without u it is just "Order#17".
            w.Text(&text->u, "open");
            var meta = Instance(w, c);
            w.Text(&meta->u, "typeof(Order)");
            // The SystemType_Meta flag makes the name the u text alone, with no class name or
            // color.
            meta->flags = (uint)sessionFile.InstanceFlags.SystemType_Meta;
            using var file = Sessions.Open(w);
            Assert.Equal("Order#17", new Instance(Sessions.At(file, w, plain)).InstanceName);
            Assert.Equal("Order#17:open", new Instance(Sessions.At(file, w, text)).InstanceName);
            Assert.Equal("typeof(Order)", new Instance(Sessions.At(file, w, meta)).InstanceName);
        }

        [Fact]
        public void OutReferencePastTheLastSetBitHasNoNameAndNoSiteGivesNull()
        {
            using var w = new SessionFileWriter();
            var i = Instance(w, Class(w, "Node", "left", "right"));
            var words = w.New<uint>();
            *words = 0b01;
            SessionFileWriter.Link(&i->referenceBits.words, words);
            i->referenceBits.count = 2;
            using var file = Sessions.Open(w);
            var inst = new Instance(Sessions.At(file, w, i));
            Assert.Equal("left", inst.GetFieldNameForOutReference(0));
            Assert.Equal("", inst.GetFieldNameForOutReference(1));
            // allocation_point is never linked, so AllocationSite is null.
            Assert.Null(inst.AllocationSite);
        }

        [Fact]
        public void ClassMetaDataReadsItsRecord()
        {
            using var w = new SessionFileWriter();
            var c = Class(w, "Order", "customer");
            c->instanceSize = 48;
            c->color = 3;
            long[] figures = { 100, 2, 300, 4, 500, 600, 70, 8, 9, 10, 11 };
            // The eleven figures are copied as one block starting at sumOfUserInstanceBytes. This
            // relies on those longs lying next to each other in the order the assertion lists, and
            // the distinct values expose any two properties that read the wrong slot.
            fixed (long* f = figures)
                Buffer.MemoryCopy(f, &c->sumOfUserInstanceBytes, figures.Length * 8, figures.Length * 8);
            using var file = Sessions.Open(w);
            var cls = new ClassMetaData(Sessions.At(file, w, c));
            Assert.Equal("Order", cls.ClassName);
            Assert.Equal("App.Model", cls.Namespace);
            // numReferenceField is 1 because Class was given one field name.
            Assert.Equal(1ul, cls.numReferenceField);
            Assert.Equal(48, cls.InstanceSize);
            Assert.Equal(3, cls.Color);
            Assert.Equal(figures, new[]
            {
                cls.SumOfUserInstanceBytes, cls.NumUserInstances, cls.SumOfSystemInstanceBytes, cls.NumSystemInstances,
                cls.UserPrivateBytes, cls.SystemPrivateBytes, cls.LeakedBytes, cls.LeakedCount, cls.Num_leak_referrers,
                cls.Num_leak_allocation_traces, cls.Num_alive_allocation_traces
            });
        }

        [Fact]
        public void ReferrerReadsItsRecord()
        {
            using var w = new SessionFileWriter();
            var i = Instance(w, Class(w, "Cache"));
            var r = w.New<sessionFile.Referrer>();
            // The referrer links back to the instance, and ReferrerInstance reads the class name
            // through that link.
            SessionFileWriter.Link(&r->referrer, i);
            r->count = 12;
            r->bytes = 4096;
            r->numberPaths = 3;
            r->numberAP = 2;
            using var file = Sessions.Open(w);
            var referrer = new Referrer(Sessions.At(file, w, r));
            Assert.Equal("Cache", referrer.ReferrerInstance.ClassName);
            Assert.Equal(12, referrer.NumberObjects);
            Assert.Equal(4096, referrer.Bytes);
            Assert.Equal(3, referrer.NumberPaths);
            // NumberAllocationPoints is read from numberAP.
            Assert.Equal(2, referrer.NumberAllocationPoints);
        }
    }
}
