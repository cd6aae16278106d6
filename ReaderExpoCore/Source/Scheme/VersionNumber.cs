/*
 * Major.minor version that orders numerically, major first, and prints as "Major.Minor"; the
 * parameterless constructor gives 0.0.
 */
using System;

namespace ReaderExpoCore.Source.Scheme {
    public class VersionNumber : IComparable {
        private int prMajor;
        private int prMinor;

        public VersionNumber(int aMajor, int aMinor) {
            this.prMajor = aMajor;
            this.prMinor = aMinor;
        }
        
        public VersionNumber() {
            this.prMajor = 0;
            this.prMinor = 0;
        }

        /// <summary>
        /// Major decides first: 1.9 against 2.0 gives -1. On equal majors the minors compare as
        /// integers: 2.3 against 2.10 gives -1. Null or any other type throws ArgumentException.
        /// </summary>
        public int CompareTo(object aObj) {
            if (aObj is VersionNumber) {
                VersionNumber lVer = aObj as VersionNumber;
                if (this.Major < lVer.Major) { return -1; }
                if (this.Major > lVer.Major) { return 1; }
                if (this.Minor < lVer.Minor) { return -1; }
                if (this.Minor > lVer.Minor) { return 1; }
                return 0;
            }
            throw new ArgumentException("Object is not a VersionNumber.");
        }

        public int Major {
            set { this.prMajor = value; }
            get { return this.prMajor; }
        }
        public int Minor {
            set { this.prMinor = value; }
            get { return this.prMinor; }
        }

        /// <summary>
        /// Prints integers, so 2.10 prints as "2.10" and stays distinct from 2.1.
        /// </summary>
        public override string ToString() {
            return String.Format("{0}.{1}", Major, Minor);
        }
    }
}
