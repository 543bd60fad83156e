using System.ComponentModel;

namespace TALLENEX.StruCam.Application.Table
{
    /// <summary>
    /// The CAM file's codes for tools, faces, hole references and scribe types.
    /// </summary>
    public static class Cam
    {
        /// <summary>
        /// The tool column: the code in the tool's description.
        /// </summary>
        public static string ConvertToolTypeToCode(ToolType toolType)
        {
            return EnumNamer.GetEnumName_Slow(toolType);
        }

        /// <summary>
        /// The axis column of a drill line: W web, R rear web, T top flange, B bottom flange, and a
        /// blank for any other face.
        /// </summary>
        public static string ConvertFaceCodeToAxisCode(Face face)
        {
            switch (face)
            {
                case Face.Web:
                    return "W";
                case Face.RearWeb:
                    return "R";
                case Face.TopFlange:
                    return "T";
                case Face.BottomFlange:
                    return "B";
                default:
                    return " ";
            }
        }

        /// <summary>
        /// The reference written after Y: the code in the reference's description. A slot's ends
        /// share the reference of an ordinary hole, so the slot ID does not change it.
        /// </summary>
        public static string ConvertHoleReferenceTypeToCode(HoleReference holeReference, int slotId)
        {
            return EnumNamer.GetEnumName_Slow(holeReference);
        }

        /// <summary>
        /// The character written before a scribe contour.
        /// </summary>
        public static string ConvertScribeTypeToChar(ScribeType scribeType)
        {
            return EnumNamer.GetEnumName_Slow(scribeType);
        }
    }
}
