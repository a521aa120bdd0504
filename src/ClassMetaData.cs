/*
 * Exposes per-class statistics from a native class metadata record, reading each field from the
 * pointed-to struct on every access. The two name properties build managed strings by walking the
 * stored UTF-16 text up to its null terminator.
 */
using System;

namespace ZenvaVel.Analysis.SessionFile
{
    public class ClassMetaData : ManagedWrapper
    {
        unsafe sessionFile.ClassMetaData* cmd;

        public unsafe ClassMetaData(sessionFile.ClassMetaData* p)
        {
            cmd = p;
        }
        override public unsafe long Id
        {
            get
            {
                return (long)(cmd);
            }
        }

        /// <summary>
        /// new string(char*) copies characters until it reaches '\0', and a null pointer yields an
        /// empty string. Each read allocates a new string.
        /// </summary>
        public unsafe string ClassName { get { return new string((char*)(cmd->className.String)); } }
        public unsafe string Namespace { get { return new string((char*)(cmd->namespace_.String)); } }
        /// <summary>
        /// This count is stored unsigned and returned as ulong, unlike the long-typed counters
        /// below.
        /// </summary>
        public unsafe ulong numReferenceField { get { return cmd->numReferenceField; } }
        public unsafe long InstanceSize { get { return cmd->instanceSize; } }
        public unsafe long Color { get { return cmd->color; } }

        // new for heap profiling
        public unsafe long SumOfUserInstanceBytes { get { return cmd->sumOfUserInstanceBytes; } }
        public unsafe long NumUserInstances { get { return cmd->numUserInstances; } }
        public unsafe long SumOfSystemInstanceBytes { get { return cmd->sumOfSystemInstanceBytes; } }
        public unsafe long NumSystemInstances { get { return cmd->numSystemInstances; } }
        /// <summary>
        /// User and system totals are kept in separate fields, and no property combines them, so
        /// callers add them when they need an overall figure.
        /// </summary>
        public unsafe long UserPrivateBytes { get { return cmd->userPrivateBytes; } }
        public unsafe long SystemPrivateBytes { get { return cmd->systemPrivateBytes; } }
        public unsafe long LeakedBytes { get { return cmd->leakedBytes; } }
        public unsafe long LeakedCount { get { return cmd->leakedCount; } }
        public unsafe long Num_leak_referrers { get { return cmd->num_leak_referrers; } }
        public unsafe long Num_leak_allocation_traces { get { return cmd->num_leak_allocation_traces; } }
        public unsafe long Num_alive_allocation_traces { get { return cmd->num_alive_allocation_traces; } }
    }

}
