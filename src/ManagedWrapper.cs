/*
 * Base for the session-file wrappers, which orders them by the abstract Id that each subclass
 * takes from its native record address.
 */
using System;

namespace ZenvaVel.Analysis.SessionFile
{
    public abstract class ManagedWrapper
    {

        public int Compare(Object o)
        {
            ManagedWrapper other = o as ManagedWrapper;
            // A null or non-wrapper argument leaves other null, so reading other.Id throws
            // NullReferenceException.
            if (Id < other.Id) return -1;
            else if (Id == other.Id) return 0;
            return 1;

        }

        public virtual System.Reflection.PropertyInfo GetElements()
        {
            return null;
        }

        public virtual System.Reflection.PropertyInfo GetAttributes()
        {
            return null;
        }

        virtual public bool IsValid()
        {
            return true;
        }

        abstract public long Id { get; }
    }
}
