/*
 * Wraps a native machine record by pointer: Id is its address and ProcessorSpeedMhz reads the
 * field from native memory on each access, so the record must stay alive.
 */
namespace ZenvaVel.Analysis.SessionFile
{
	public unsafe class Machine : ManagedWrapper
	{
		sessionFile.Machine *m_unmanagedMachine;

		public Machine(sessionFile.Machine* p)
		{
			m_unmanagedMachine = p;
		}

        public override long Id
        {
            get
            {
                return (long)m_unmanagedMachine;
            }
        }

        public uint ProcessorSpeedMhz
        {
            get
            {
                return m_unmanagedMachine->ProcessorSpeedMhz;
            }
        }

    }
}
