using System.IO;
using SessionRecorder;
using ZenvaVel.Analysis.SessionFile;

namespace ZenvaVel.Analysis.SessionFile.Tests
{
    /// <summary>Saves what a writer laid out, opens it, and finds its records in the mapping.</summary>
    static unsafe class Sessions
    {
        public static SessionFileWrapper Open(SessionFileWriter w)
        {
            string path = Path.GetTempFileName();
            w.Save(path);
            try
            {
                var file = new SessionFileWrapper();
                file.Open(path);
                return file;
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>The record that the writer laid out at record, in the opened file.</summary>
        public static T* At<T>(SessionFileWrapper file, SessionFileWriter w, T* record) where T : unmanaged
        {
            return (T*)(file.Id + w.Offset(record));
        }
    }
}
