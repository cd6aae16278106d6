/*
 * A System.Timers.Timer that also carries an integer identifier, set by the constructor and
 * changeable later through UniqueID.
 */
using System.Timers;
namespace ReaderExpoCore.Source.FloatingWindow
{
    class WindowTimer : Timer
    {
        private int prUniqueID;
        internal WindowTimer(int aUniqueID)
        {
            UniqueID = aUniqueID;
        }

        internal int UniqueID
        {
            get
            {
                return prUniqueID;
            }
            set
            {
                prUniqueID = value;
            }
        }
    }
}
