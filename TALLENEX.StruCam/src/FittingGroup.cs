using System;
using System.Collections.Generic;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// Groups fittings under a shared Guid so related markings can be associated. Data holds the
    /// type-specific payload, for example a FittingGroupWeldMarkingData for WeldMarking.
    /// </summary>
    [Serializable]
    public class FittingGroup
    {
        public enum GroupType
        {
            Unknown,
            Default,
            WeldMarking,
            LayoutMarking,

        }

        Guid mGuid;
        GroupType mGroupType;
        List<Fitting> mFittings = new List<Fitting>();
        object mData;

        public FittingGroup(GroupType groupType, object data)
        {
            // A new Guid is issued per instance, so two groups with the same content are never the
            // same group.
            mGuid = Guid.NewGuid();
            mGroupType = groupType;
            mData = data;
        }

        /// <summary>
        /// Universal ID used to associate markings
        /// </summary>
        public Guid Guid
        {
            get { return mGuid; }
        }

        /// <summary>
        /// Fitting Type
        /// </summary>
        public GroupType TypeOfGroup
        {
            get { return mGroupType; }
        }

        /// <summary>
        /// Fitting List
        /// </summary>
        public List<Fitting> Fittings
        {
            get { return mFittings; }
        }

        /// <summary>
        /// Custom Fitting Data (basically an object where we can put anything in)
        /// </summary>
        public object Data
        {
            get { return mData; }
        }

        /// <summary>
        /// Adds Fitting to group
        /// </summary>
        /// <param name="fitting"></param>
        public bool AddFitting(Fitting fitting)
        {
            // True when the fitting was added, false when the group already holds it.
            bool result = false;

            // Check its doesn't already exist
            if (!this.mFittings.Contains(fitting))
            {
                // Add
                this.mFittings.Add(fitting);
                result = true;
            }
            return result; 
        }

    }

    [Serializable]
    public class FittingGroupWeldMarkingData
    {
        Guid mWeldGuid = Guid.Empty;
        Guid mPrimaryGuid = Guid.Empty;
        Guid mSecondaryGuid = Guid.Empty;

        public FittingGroupWeldMarkingData(Guid weldGuid, Guid primaryGuid, Guid secondaryGuid)
        {
            mWeldGuid = weldGuid;
            mPrimaryGuid = primaryGuid;
            mSecondaryGuid = secondaryGuid;
        }

        public Guid WeldGuid
        {
            get { return mWeldGuid; }
        }

        public Guid PrimaryGuid
        {
            get { return mPrimaryGuid; }
        }

        public Guid SecondaryGuid
        {
            get { return mSecondaryGuid; }
        }
    }

    [Serializable]
    public class FittingGroupLayoutMarkingData
    {
        Guid mPrimaryGuid = Guid.Empty;
        Guid mSecondaryGuid = Guid.Empty;

        public FittingGroupLayoutMarkingData(Guid primaryGuid, Guid secondaryGuid)
        {
            mPrimaryGuid = primaryGuid;
            mSecondaryGuid = secondaryGuid;
        }

        public Guid PrimaryGuid
        {
            get { return mPrimaryGuid; }
        }

        public Guid SecondaryGuid
        {
            get { return mSecondaryGuid; }
        }
    }
}
