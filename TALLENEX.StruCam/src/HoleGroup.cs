using System;
using System.Collections.Generic;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// Holes collected as a horizontal or vertical array.
    /// </summary>
    [Serializable]
    public class HoleGroup
    {
        public enum GroupType
        {
            Unknown,
            HorizontalArrayGroup,
            VerticalArrayGroup,
        }

        GroupType mGroupType;
        List<Hole> mHoles = new List<Hole>();

        public HoleGroup(GroupType groupType)
        {
            mGroupType = groupType;
        }


        /// <summary>
        /// Hole Type
        /// </summary>
        public GroupType TypeOfGroup
        {
            get { return mGroupType; }
        }

        /// <summary>
        /// Hole List
        /// </summary>
        public List<Hole> Holes
        {
            get { return mHoles; }
        }


        /// <summary>
        /// Adds hole to group
        /// </summary>
        /// <param name="Hole"></param>
        public bool AddHole(Hole Hole)
        {
            // Always returns false; a hole already in the list (by reference or Equals) is not
            // added twice.
            bool result = false;

            // Check its doesn't already exist
            if (!this.mHoles.Contains(Hole))
            {
                // Add
                this.mHoles.Add(Hole);
                
            }
            return result; 
        }

    }

   
}
