// Plain stand-in for the SolidWorks host's interop (SolidWorks.Interop.swconst and .swpublished),
// which no registry serves: the enumerations and the add-in contract this code base uses.
namespace SolidWorks.Interop.swconst
{
    public enum swDocumentTypes_e
    {
        swDocNONE,
        swDocPART,
        swDocASSEMBLY
    }

    /// <summary>
    /// Value type of a custom property.
    /// </summary>
    public enum swCustomInfoType_e
    {
        swCustomInfoUnknown,
        swCustomInfoText,
        swCustomInfoDate,
        swCustomInfoNumber,
        swCustomInfoDouble,
        swCustomInfoYesOrNo
    }

    public enum swCurveTypes_e
    {
        LINE_TYPE,
        CIRCLE_TYPE,
        ELLIPSE_TYPE
    }

    public enum swSurfaceTypes_e
    {
        PLANE_TYPE,
        CYLINDER_TYPE,
        CONE_TYPE
    }
}

namespace SolidWorks.Interop.swpublished
{
    /// <summary>
    /// What SolidWorks calls on an add-in: ConnectToSW when it loads it, DisconnectFromSW when it
    /// unloads it.
    /// </summary>
    public interface ISwAddin
    {
        bool ConnectToSW(object ThisSW, int Cookie);

        bool DisconnectFromSW();
    }
}
