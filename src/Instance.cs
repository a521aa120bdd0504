using System;
using System.Runtime.InteropServices;

namespace ZenvaVel.Analysis.SessionFile
{
    /// <summary>
    /// Wraps one recorded object instance and decodes its flag bits.
    /// </summary>
    public class Instance : ManagedWrapper
    {
        private unsafe sessionFile.Instance* inst;

        public unsafe Instance(sessionFile.Instance* p)
        {
            inst = p;
        }

        override public unsafe long Id
        {
            get
            {
                return (long)inst;
            }
        }

        //Important UI Members
        public unsafe long PrivateParentId { get { return inst->private_parent.Ptr; } }

        //ToString
        public unsafe string Namespace
        {
            get
            {
                // A missing class still yields a readable label, so rows for untyped objects still
                // display.
                if ((sessionFile.ClassMetaData*)(inst->cls.Ptr) == null)
                {
                    // This can happen even in garbage collected programs, because sometimes you see an object get allocated,
                    // but we never find out what type it is (this happens only when it is written within the last few milliseconds
                    // of the profiling. We still put it in the map (marked as a leak) because we still want to be able to find it
                    // if it is referenced by something we have recorded.)
                    if ((inst->flags & (uint)sessionFile.InstanceFlags.Root) == (uint)sessionFile.InstanceFlags.Root)
                        return "<gcroot>";
                    else
                        return "<no-class>";
                }

                // We are too afraid of crashers to use string directly, instead we use a char* and then construct a string.
                // The "new string(char*)" constructor will blindly just walk its way through memory until it finds a null-terminator \0.
                // In our useage that will be the null-terminator written to our memory pages, or if we crash it will be any \0 somewhere else in memory.
                char* temp;
                // Past the null check, cls is known to point at class data.
                sessionFile.ClassMetaData* tc = (sessionFile.ClassMetaData*)inst->cls.Ptr;
                if (tc->namespace_.String != null)
                    temp = (char*)tc->namespace_.String;
                else
                    temp = null;
                // A string built from a null char* is empty, not null, so an empty name comes back
                // as "" instead of "<no-classname>".
                string ret = new string(temp); // you have to grab this pointer out first because the String property is an int property, and you need a long to be converted to a char* so we could lose data.
                if (ret == null)
                    return "<no-classname>";
                return ret;
            }
        }

        /// <summary>
        /// Returns null when the instance has no class recorded.
        /// </summary>
        public unsafe ClassMetaData Class
        {
            get
            {
                    ClassMetaData ret;
                    sessionFile.ClassMetaData* temp = (sessionFile.ClassMetaData*)(inst->cls.Ptr);
                    if (temp != null)
                        ret = new ClassMetaData(temp);
                    else
                        ret = null;
                    return ret;
            }
        }

        public unsafe string ClassName
        {
            get
            {

                // Same fallback labels as Namespace, keyed on the Root flag.
                if ((sessionFile.ClassMetaData*)(inst->cls.Ptr) == null)
                {
                    // This can happen even in garbage collected programs, because sometimes you see an object get allocated,
                    // but we never find out what type it is (this happens only when it is written within the last few milliseconds
                    // of the profiling. We still put it in the map (marked as a leak) because we still want to be able to find it
                    // if it is referenced by something we have recorded.)
                    if ((inst->flags & (uint)sessionFile.InstanceFlags.Root) == (uint)sessionFile.InstanceFlags.Root)
                        return "<gcroot>";
                    else
                        return "<no-class>";
                }

                // We are too afraid of crashers to use string directly, instead we use a char* and then construct a string.
                // The "new string(char*)" constructor will blindly just walk its way through memory until it finds a null-terminator \0.
                // In our useage that will be the null-terminator written to our memory pages, or if we crash it will be any \0 somewhere else in memory.
                char* temp;
                sessionFile.ClassMetaData* tc = (sessionFile.ClassMetaData*)inst->cls.Ptr;
                if (tc->className.String != null)
                    temp = (char*)tc->className.String;
                else
                    temp = null;
                // As in Namespace, a null pointer gives "" rather than the "<no-classname>"
                // fallback.
                string ret = new string(temp); // you have to grab this pointer out first because the String property is an int property, and you need a long to be converted to a char* so we could lose data.
                if (ret == null)
                    return "<no-classname>";
                return ret;
            }
        }

        /// <summary>
        /// Display name built from the stored ToString text when there is one, else from class name
        /// and color.
        /// </summary>
        public unsafe string InstanceName
        {
            get
            {
                // The union field is read as a string here, and its IsNull decides whether any
                // ToString text exists.
                if (!inst->u.String.IsNull)
                {
                    string ToStringBalancedStr;

                    // Meta instances show only the raw stored text, with no class name or color in
                    // front.
                    if ((inst->flags & (uint)sessionFile.InstanceFlags.SystemType_Meta) ==
                            (uint)sessionFile.InstanceFlags.SystemType_Meta)
                    {
                        char* datatemp = (char*)inst->u.String;
                        ToStringBalancedStr = new string(datatemp);
                    }
                    else
                    {
                        char* tempstr = (char*)inst->u.String;
                        // The result looks like "Foo#17:text", where 17 is the color value.
                        ToStringBalancedStr = this.ClassName + "#" + inst->color.ToString() + ":" + new string(tempstr);
                    } // end else (handling for cases that don't start with ClassName
                    
                    return ToStringBalancedStr;
                } // End of code block that handles ToString values
                else
                {
                    // nope, this object did not return anything from ToString, so use its color value and class name.
                    // With no stored text the result looks like "Foo#17".
                    return ClassName + "#" + inst->color.ToString();
                }
                 
            }
        }


        /// <summary>
        /// The uint count is cast to int, so values above int.MaxValue come out negative.
        /// </summary>
        public unsafe int InReferencesCount { get { return (int)inst->invCount; } }
        /// <summary>
        /// A negative index becomes a very large uint after the cast.
        /// </summary>
        public unsafe string GetFieldNameForOutReference(int fieldIdx)
        {
            return new string(inst->GetNameForOutbond((uint)fieldIdx));
        }
        public unsafe string JToString { get { return new string((char*)inst->toString.String); } }
        public unsafe long Size { get { return inst->size; } }
        public unsafe long PrivateReferencesSize { get { return inst->private_reference_size; } }
        public unsafe long Color { get { return inst->color; } }

        /// <summary>
        /// Each flag property checks that every bit of its mask is set, not just any one bit.
        /// </summary>
        public unsafe bool IsRoot { get { return ((inst->flags & (int)sessionFile.InstanceFlags.Root) == (int)sessionFile.InstanceFlags.Root); } }
        public unsafe bool HasPrivateParent { get { return ((inst->flags & (int)sessionFile.InstanceFlags.PrivateParent) == (int)sessionFile.InstanceFlags.PrivateParent); /* the data shows that we don't need to check the extra fields here.*/ } }
        public unsafe bool IsPartOfCycle { get { return ((inst->flags & (int)sessionFile.InstanceFlags.PartOfCycle) == (int)sessionFile.InstanceFlags.PartOfCycle); } }
        public unsafe bool IsCycleHead { get { return ((inst->flags & (int)sessionFile.InstanceFlags.CycleHead) == (int)sessionFile.InstanceFlags.CycleHead); } }
        /// <summary>
        /// This one compares against a uint mask, while the flags around it use int masks; both
        /// test the same bit pattern.
        /// </summary>
        public unsafe bool Unreachable { get { return (inst->flags & (int)sessionFile.InstanceFlags.Unreachable) == (uint)sessionFile.InstanceFlags.Unreachable; } }
        public unsafe bool IsLeaked { get { return (inst->flags & (int)sessionFile.InstanceFlags.Leaked) == (int)sessionFile.InstanceFlags.Leaked; } }
        public unsafe bool CanTrustClassFields { get { return (inst->flags & (int)sessionFile.InstanceFlags.CanTrustClassFields) == (int)sessionFile.InstanceFlags.CanTrustClassFields; } }
        public unsafe bool IsArray { get { return (inst->flags & (int)sessionFile.InstanceFlags.IsArray) == (int)sessionFile.InstanceFlags.IsArray; } }
        public unsafe bool IsReferenceObject { get { return (inst->flags & (int)sessionFile.InstanceFlags.IsReferenceObject) == (int)sessionFile.InstanceFlags.IsReferenceObject; } }
        public unsafe bool IsUserObject { get { return (inst->flags & (int)sessionFile.InstanceFlags.IsUserObject) == (int)sessionFile.InstanceFlags.IsUserObject; } }
        public unsafe bool ToStringStartsWithClassName { get { return (inst->flags & (int)sessionFile.InstanceFlags.ToString_StartsWithClassName) == (int)sessionFile.InstanceFlags.ToString_StartsWithClassName; } }
        public unsafe bool NoPrivateParent { get { return (inst->flags & (int)sessionFile.InstanceFlags.NoPrivateParent) == (int)sessionFile.InstanceFlags.NoPrivateParent; } }
        public unsafe bool IsPoeticLicenseRoot { get { return (inst->flags & (int)sessionFile.InstanceFlags.IsPoeticLicenseRoot) == (int)sessionFile.InstanceFlags.IsPoeticLicenseRoot; } }
        public unsafe bool HasUserObjectPrivateChildren { get { return (inst->flags & (int)sessionFile.InstanceFlags.HasUserObjectPrivateChildren) == (int)sessionFile.InstanceFlags.HasUserObjectPrivateChildren; } }
        public unsafe bool HasDirectPrivateParent { get { return (inst->flags & (int)sessionFile.InstanceFlags.HasDirectPrivateParent) == (int)sessionFile.InstanceFlags.HasDirectPrivateParent; } }
        public unsafe bool IsPrivateOnlyToCycle { get { return (inst->flags & (int)sessionFile.InstanceFlags.IsPrivateOnlyToCycle) == (int)sessionFile.InstanceFlags.IsPrivateOnlyToCycle; } }
        public unsafe bool IsMeta { get { return (inst->flags & (int)sessionFile.InstanceFlags.SystemType_Meta) == (int)sessionFile.InstanceFlags.SystemType_Meta; } }
        public unsafe bool ToStringImportant { get { return (inst->flags & (int)sessionFile.InstanceFlags.ToString_Important) == (int)sessionFile.InstanceFlags.ToString_Important; } }

        /// <summary>
        /// A raw value of zero means no allocation trace was recorded, and null is returned.
        /// </summary>
        public unsafe CallTrace AllocationSite
        {
            get
            {
                if (inst->allocation_point.RawVal == 0)
                    return null;
                else
                    return new CallTrace((sessionFile.CallTrace*)(inst->allocation_point.Ptr));
            }
        }

        public unsafe ulong DepthInGraph { get { return inst->depthInGraph; } }


        // heap profiling
        public enum ObjectQueryType { LeakedObjectsForReferrer = 0,
                                      LeakedObjectsAllocatedByMethod = 2,
                                      LiveObjectsAllocatedByMethod = 3,
                                      LiveObjectsForLargeObject = 1,
                                      ObjectsReferencedByInstance = 4};

        public unsafe int NumberLeakedReferrers { get { return inst->numberLeakedReferrers; } }// number of leaked objects that can transitively reference this object or make it unreachable
        public unsafe int PrivateReferencesObjectCount { get { return inst->privateReferencesObjectCount; } } // number of object that this object privately references (including itself)
    }

}
