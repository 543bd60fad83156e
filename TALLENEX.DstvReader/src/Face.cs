using System.ComponentModel;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// Face of a steel section. The description is the DSTV face letter: o top flange, u bottom
    /// flange, v front web, h rear web.
    /// </summary>
    public enum Face
    {
        Undefined,
        [Description("o")]
        TopFlange,
        [Description("u")]
        BottomFlange,
        [Description("v")]
        Web,
        [Description("h")]
        RearWeb
    }

    /// <summary>
    /// The edge or line that DSTV coordinates are measured from.
    /// </summary>
    public enum DimensionReference
    {
        Symmetric,
        Top,
        Bottom
    }
}
