using System.IO;
using TALLENEX.StruCam;

namespace Tests
{
    public static class CamFile
    {
        /// <summary>
        /// Writes the piece's CAM file in the version and returns its lines.
        /// </summary>
        public static string[] Write(Piece piece, int version)
        {
            string file = Path.GetTempFileName();
            new CamWriter(piece).Write(file, version);
            return File.ReadAllLines(file);
        }
    }
}
