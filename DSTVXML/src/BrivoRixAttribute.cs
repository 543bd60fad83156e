/*
 * Holds one attribute: its kind from AttributeType, an integer location and its data text. It can
 * also carry replacement text, which only the four-argument constructor sets.
 */
using System;

namespace DSTVXML
{
    public class BrivoRixAttribute
    {
        public enum AttributeType
        {
            /// <summary>
            /// Unknown is the first member, so it has the value zero and is what an unset
            /// AttributeType field holds.
            /// </summary>
            Unknown,
            ContractName,
            Quantity,
            ItemName,
            Grade,
            Drawing,
            Mark,
            MarkItem,
            ScribeText,
            ScribeXLocation,
            ScribeYLocation,
            OffloadCode,
        }

        private AttributeType mType;
        public AttributeType Type
        {
            get
            {
                return mType;
            }
            set
            {
                mType = value;
            }
        }

        private int mLocation = -1;
        public int Location
        {
            get
            {
                return mLocation;
            }
            set
            {
                mLocation = value;
            }
        }

        private string mData = string.Empty;
        public string Data
        {
            get
            {
                return mData;
            }
            set
            {
                mData = value;
            }
        }

        /// <summary>
        /// Stays empty unless the four-argument constructor supplies a value. It has no setter, so
        /// it cannot change after construction.
        /// </summary>
        private string mNewData = string.Empty;
        public string NewData
        {
            get
            {
                return mNewData;
            }
        }

        /// <summary>
        /// Leaves NewData empty. The data is stored as given, so passing null replaces the
        /// empty-string default with null.
        /// </summary>
        public BrivoRixAttribute(AttributeType type, int location, string data)
        {
            mType = type;
            mLocation = location;
            mData = data;
        }

        public BrivoRixAttribute(AttributeType type, int location, string data, string newData)
        {
            mType = type;
            mLocation = location;
            mData = data;
            mNewData = newData;
        }
    }
}
