/*
 * Declares DstvVersion, an enum with exactly two members.
 */
using TALLENEX.DstvReader;
using AC.Shared.Geometry;
using System;
using TALLENEX.StruCam;
using static System.Environment;

namespace TALLENEX.DstvReader
{
    public enum DstvVersion
    {
        /// <summary>
        /// Value 0, so default(DstvVersion) is Standard1990.
        /// </summary>
        Standard1990,
        Standard1998
    }
}
