using TALLENEX.DstvReader;
using TALLENEX.Shared.Geometry;
using System;
using StruCam;
using static System.Environment;

namespace TALLENEX.DstvReader
{
    /// <summary>
    /// Edition of the steel-fabrication CNC exchange format a part file follows.
    /// </summary>
    public enum DstvVersion
    {
        Standard1990,
        Standard1998
    }
}
