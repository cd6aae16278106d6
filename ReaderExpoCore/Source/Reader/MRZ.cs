/*
 * Mutable holder for three line strings and a line count.
 */
namespace ReaderExpoCore.Source.Reader
{
    public class MRZ
    {
        private string prLine1;
        private string prLine2;
        private string prLine3;
        /// <summary>
        /// Stored as given and never derived from the lines, so it can disagree with which lines
        /// are null or empty; every setter allows changes after construction.
        /// </summary>
        private int prLines;

        public MRZ(string aLine1, string aLine2, string aLine3, int aLines)
        {
            this.prLine1 = aLine1;
            this.prLine2 = aLine2;
            this.prLine3 = aLine3;
            this.prLines = aLines;
        }

        public string Line1 { get { return prLine1; } set { prLine1 = value; } }
        public string Line2 { get { return prLine2; } set { prLine2 = value; } }
        public string Line3 { get { return prLine3; } set { prLine3 = value; } }
        public int Lines { get { return prLines; } set { prLines = value; } }
    }
}
