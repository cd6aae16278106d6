/*
 * Pairs a DataType value with an untyped data object. As a struct it is copied on assignment, so
 * setting a property on a copy leaves the original unchanged.
 */
using TORRADOR.Readers.FullPage;
namespace ReaderExpoCore.Source.Reader
{
    public struct ReaderData
    {
        private DataType prDataType;
        /// <summary>
        /// Callers cast this to whatever type DataType implies; nothing here checks that they
        /// agree.
        /// </summary>
        private object prData;
        public ReaderData(DataType aDataType, object aData)
        {
            prDataType = aDataType;
            prData = aData;
        }

        public DataType DataType
        {
            get
            {
                return prDataType;
            }
            set
            {
                prDataType = value;
            }
        }

        public object Data
        {
            get
            {
                return prData;
            }
            set
            {
                prData = value;
            }
        }
    }
}
