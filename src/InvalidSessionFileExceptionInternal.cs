/*
 * Reports why a session file could not be opened: a message, whether it was missing, and a
 * validation reason code. SessionFileWrapper.Open sets NotFound with reason Okay when mapping
 * fails, or clears it and passes the header's Validate result.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvaVel.Analysis.SessionFile
{
    public class InvalidSessionFileExceptionInternal : ApplicationException
    {
        public enum ValidationFailureReason
        {
            Okay=0,
            BadMagic=1,
            BadEndian=2,
            BadRevision=3,
            BadEncoding=4,
            BadVersion=5,
            NeedConvert=6
        };
        string message;
        bool notfound;
        ValidationFailureReason validationFailureReason;

        public InvalidSessionFileExceptionInternal(string msg, [MarshalAs(UnmanagedType.I1)]bool nf, int vp):base(msg)
        {
            message = msg;
            notfound = nf;
            // The int is cast without a range check, so a code such as 9 becomes an unnamed enum
            // value, not an error.
            validationFailureReason = (ValidationFailureReason)vp;
        }

        public override string Message
        {
            get{return message;}
        }

        /// <summary>
        /// True if the file is not found.
        /// </summary>
        public bool NotFound
        {
            get{return notfound;}
        }

        public ValidationFailureReason FailureReason
        {
            get{return validationFailureReason;}
        }
    }
}
