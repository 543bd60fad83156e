using TALLENEX.StruCam.Utility;
using System;
using System.IO;
using System.Linq;
using System.Text;
using TALLENEX.StruCam.Application.Table;
using System.Collections.Generic;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// Writes a cam file.
    /// </summary>
    public class CamWriter
    {
        private Piece mPiece;
        private string mSeperator = ",";

        /// <summary>
        /// Constructor which assigns the passed piece to the member variable mPiece and prepares it for output.
        /// </summary>
        /// <param name="piece">A piece</param>
        public CamWriter(Piece piece)
        {
            this.mPiece = piece;
            // The hole adjustments run once, here, and change the piece's holes in place, so a
            // second writer built on the same piece would flip them again.
            this.PreparePieceForOutput();
        }

        /// <summary>
        /// Prepares the piece for out so that countersunk holes will be output corectly.
        /// </summary>
        private void PreparePieceForOutput()
        {
            // when we set section location for the plugin the hole direction gets switched and we need to
            // switch back

            if (mPiece.IsAChannel())
            {
                foreach (Hole currentHole in mPiece.HoleList)
                {
                    // A countersunk hole on the rear web of a channel is moved to the front web
                    // and its Y is measured from the other edge. For example, with a depth of 200
                    // a hole at Y 40 ends up at Y 160. Its direction stays Positive.
                    if (currentHole.Face == Face.RearWeb && currentHole.ToolType == ToolType.Countersunk && currentHole.HoleDirection == ProfileDirection.Positive)
                    {
                        currentHole.Face = Face.Web;
                        currentHole.Y = (mPiece.Section.Depth - currentHole.Y);
                    }
                    else
                    {
                        // A countersunk hole on the front web that points Positive is only
                        // reversed. Holes that the branch above has just moved are not checked
                        // here, because it is an else.
                        if (currentHole.Face == Face.Web && currentHole.ToolType == ToolType.Countersunk && currentHole.HoleDirection == ProfileDirection.Positive)
                        {
                            currentHole.HoleDirection = ProfileDirection.Negative;
                        }
                        else if (currentHole.Face == Face.RearWeb && currentHole.ToolType == ToolType.PopMark && currentHole.HoleDirection == ProfileDirection.Positive)
                        {
                            currentHole.Face = Face.Web;
                            currentHole.Y = (mPiece.Section.Depth - currentHole.Y);
                            currentHole.HoleDirection = ProfileDirection.Negative;
                        }

                    }
                }
            }
            else if (mPiece.IsAAngle())
            {
                foreach (Hole currentHole in mPiece.HoleList)
                {
                    // This check runs first and is independent of the two below. A hole it moves
                    // to the top flange cannot match them, because they only test Web and RearWeb.
                    if (currentHole.Face == Face.BottomFlange && currentHole.ToolType == ToolType.Countersunk && currentHole.HoleDirection == ProfileDirection.Positive)
                    {
                        currentHole.Face = Face.TopFlange;
                        currentHole.HoleDirection = ProfileDirection.Negative;
                    }

                    // On an angle, a countersunk hole on the rear web keeps its Y value without
                    // mirroring, unlike the channel branch above. Only its face changes.
                    if (currentHole.Face == Face.RearWeb && currentHole.ToolType == ToolType.Countersunk && currentHole.HoleDirection == ProfileDirection.Positive)
                    {
                        currentHole.Face = Face.Web;
                        currentHole.HoleDirection = ProfileDirection.Positive;
                    }
                    else if (currentHole.Face == Face.Web && currentHole.ToolType == ToolType.Countersunk && currentHole.HoleDirection == ProfileDirection.Positive)
                    {
                        currentHole.HoleDirection = ProfileDirection.Negative;
                    }
                }
            }
            else if (mPiece.IsAPlate())
            {
                // Every plate hole ends up on the Web face. The three branches are exclusive, so
                // each hole is changed at most once.
                foreach (Hole currentHole in mPiece.HoleList)
                {
                    if (currentHole.Face == Face.Web && currentHole.ToolType == ToolType.Countersunk && currentHole.HoleDirection == ProfileDirection.Positive)
                    {
                        currentHole.Face = Face.Web;
                        currentHole.HoleDirection = ProfileDirection.Negative;
                    }
                    else if (currentHole.Face == Face.RearWeb && currentHole.ToolType == ToolType.Countersunk && currentHole.HoleDirection == ProfileDirection.Positive)
                    {
                        currentHole.Face = Face.Web;
                        currentHole.HoleDirection = ProfileDirection.Positive;
                    }
                    else if (currentHole.Face == Face.RearWeb && currentHole.ToolType == ToolType.PopMark)
                    {
                        currentHole.Face = Face.Web;
                    }

                }
            }
            else if (mPiece.IsABeam() || mPiece.IsATee())
            {
                foreach (Hole currentHole in mPiece.HoleList)
                {
                    // Beams and tees only move countersunk holes from the rear web. Their
                    // direction is set to Negative and Y is not mirrored.
                    if (currentHole.Face == Face.RearWeb && currentHole.ToolType == ToolType.Countersunk && currentHole.HoleDirection == ProfileDirection.Positive)
                    {
                        currentHole.Face = Face.Web;
                        currentHole.HoleDirection = ProfileDirection.Negative;
                    }
                }

            }
        }

        /// <summary>
        /// Writes all cam records to the cam file based upon the current version number.
        /// </summary>
        public void Write(string outputFile, int versionNumber)
        {
            // Six decimal places are used for holes, contours, the shape profile and scribe data.
            // The header uses its own value of 3.
            int numberOfDecimalPlaces = 6;
            // On any exception the file is closed and removed, since it can be partly written,
            // and the exception goes on to the caller.
            StreamWriter sw = null;
            try
            {


                sw = new StreamWriter(outputFile);

                //Write the cam header based upon the version number of the cam file
                WriteHeader(sw, mPiece, versionNumber);

                // For RSA sections the web mitres are swapped and the holes are reversed. This
                // happens after the header is written, so the header's Mitre F and Mitre R lines
                // still hold the values from before the swap.
                bool isRSA = (mPiece.Section.Shape == "RSA");

                if (mPiece.Section.Shape == "RSA")
                {
                    mPiece.SwapWebMitres();
                }

                if (isRSA)
                {
                    mPiece.HolesReverse();
                }

                // When the piece is extended, every X coordinate written below is shifted by the
                // left extension length. Otherwise the shift is 0.
                double xOffset = 0;

                //If it is an extended piece we need to get the offset
                if (mPiece.ExtendedPieceRequired)
                {
                    xOffset = mPiece.GetLeftExtendedLength();
                }

                WriteHoles(sw, mPiece, versionNumber, numberOfDecimalPlaces, xOffset);

                // The attribute count is written before the attributes, so the reader knows how
                // many lines follow. With no attributes, the count 0 is followed by nothing.
                sw.WriteLine("* User Attributes");
                int NumberOfUserAttributes = mPiece.UserAttributes.Count;
                sw.WriteLine(Format.IntToString(NumberOfUserAttributes, 0, ' '));
                foreach (string UserAttribute in mPiece.UserAttributes)
                {
                    sw.WriteLine(UserAttribute);
                }

                // Profile pieces only write their rear web profiles. Other pieces write every
                // contour.
                if (mPiece.IsProfile)
                {
                    WriteProfile(sw, versionNumber, xOffset);
                }
                else
                {
                    WriteContours(sw, versionNumber, numberOfDecimalPlaces, xOffset);
                }

                //for frame version 2.0
                if (versionNumber >= 20)
                {
                    WriteShapeProfile(sw, numberOfDecimalPlaces);
                }

                //New functionality frame version 2.1
                if (versionNumber >= 21)
                {
                    OutputScribeData(sw, versionNumber, numberOfDecimalPlaces, xOffset);
                }

                sw.Close();
            }
            catch (Exception)
            {
                if (sw != null)
                {
                    sw.Close();
                    File.Delete(outputFile);
                }
                throw;
            }
        }

        /// <summary>
        /// Writes the cam header.
        /// </summary>
        /// <param name="outputFile">File stream.</param>
        /// <param name="currentPiece">The current piece.</param>
        /// <param name="versionNumber">The version number.</param>
        private void WriteHeader(StreamWriter outputFile, Piece currentPiece, int versionNumber)
        {
            string theHeader;
            string theDate;
            string theType;
            DateTime time = DateTime.Now;
            // The date uses two-digit day, month and year, followed by hour and minute. For
            // example, "05/03/24.14:07".
            theDate = time.ToString("dd/MM/yy.HH:mm");

            if (currentPiece.Member)
            {
                theType = "ME";
            }
            else
            {
                theType = "FI";
            }

            string theContract = currentPiece.Contract;
            // When there is no contract, the model name is written in its place.
            if (string.IsNullOrEmpty(theContract))
            {
                theContract = currentPiece.Model;
            }

            // Only versions 15 and 30 get a header. Any other version number writes no header
            // lines at all, but the later sections are still written.
            if (versionNumber == 15)
            {
                theHeader = "* Contract : " + theContract + "    Mark : " + currentPiece.Mark + "    Revision : " + currentPiece.Revision + "     Date : " + theDate +
                    "    Version : 1.5    Type : " + theType;
                outputFile.WriteLine(theHeader);
                this.WriteHeaderV15(outputFile, currentPiece, versionNumber);
                return;
            }
            else if (versionNumber == 30)
            {
                // The 3.0 header leaves the revision blank, while the 1.5 header writes
                // currentPiece.Revision.
                theHeader = "* Contract : " + theContract + "    Mark : " + currentPiece.Mark + "    Revision :      Date : " + theDate +
                    "    Version : 3.0    Type : " + theType;
                outputFile.WriteLine(theHeader);
                this.WriteHeaderV30(outputFile, currentPiece, versionNumber);

            }
        }

        /// <summary>
        /// Configure the header of the cam file.
        /// </summary>
        /// <param name="outputFile">File stream.</param>
        /// <param name="currentPiece">The current piece.</param>
        /// <param name="versionNumber">The version number.</param>
		private void WriteHeaderV30(StreamWriter outputFile, Piece currentPiece, int versionNumber)
        {

            outputFile.WriteLine("* No. of Components");
            // There is always exactly one component.
            outputFile.WriteLine(Format.IntToString(1, 5, ' '));

            outputFile.WriteLine("* Component No.");
            int componentNumber;
            // A piece fed from the left is written as component 2, and any other piece as
            // component 1.
            if (currentPiece.FeedLeft)
            {
                componentNumber = 2;
            }
            else
            {
                componentNumber = 1;
            }
            outputFile.WriteLine(Format.IntToString(componentNumber, 5, ' '));

            outputFile.WriteLine("* Quantity");
            // Version 3.0 writes the quantity with no padding. The 1.5 header writes it padded to
            // width 5.
            outputFile.WriteLine(Format.IntToString(currentPiece.Quantity, 0, ' '));

            outputFile.WriteLine("* Stock Size");
            outputFile.WriteLine(currentPiece.Section.StockSize);

            outputFile.WriteLine("* Grade");
            outputFile.WriteLine(currentPiece.Grade);

            outputFile.WriteLine("* Shape");
            outputFile.WriteLine(currentPiece.Section.Shape);

            int numberOfDecimalPlaces = 3;

            WriteSize(outputFile, currentPiece, versionNumber, numberOfDecimalPlaces);

            outputFile.WriteLine("* Weight and Area");
            // In version 3.0, the weight and area sit on one line separated by a comma. In 1.5
            // they are two fixed-width fields of 10 with no separator.
            outputFile.WriteLine(Format.DblToString(currentPiece.Weight, 0, ' ', numberOfDecimalPlaces) + mSeperator +
                              Format.DblToString(currentPiece.Area, 0, ' ', numberOfDecimalPlaces));

            outputFile.WriteLine("* Length");
            double length = currentPiece.Length;

            // An extended piece reports its extended length here. This matches the X offset added
            // to the holes and contours.
            if (currentPiece.ExtendedPieceRequired)
            {
                length = currentPiece.ExtendedLength();
            }

            outputFile.WriteLine(Format.DblToString(length, 0, ' ', numberOfDecimalPlaces));

            outputFile.WriteLine("* Mitre F");
            // Both mitre arrays are read at indexes 0 and 1, so each must hold at least two
            // values.
            outputFile.WriteLine(Format.DblToString(currentPiece.WebMitres[0], 0, ' ', 2));

            outputFile.WriteLine("* Mitre R");
            outputFile.WriteLine(Format.DblToString(currentPiece.WebMitres[1], 0, ' ', 2));


            outputFile.WriteLine("* Mitre FL");
            outputFile.WriteLine(Format.DblToString(currentPiece.FlangeMitres[0], 0, ' ', 2) +
                                 mSeperator +
                                 Format.DblToString(currentPiece.FlangeMitres[1], 0, ' ', 2));

        }

        /// <summary>
        /// Configure the header of the cam file.
        /// </summary>
        /// <param name="outputFile">File stream.</param>
        /// <param name="currentPiece">The current piece.</param>
        /// <param name="versionNumber">The version number.</param>
        private void WriteHeaderV15(StreamWriter outputFile, Piece currentPiece, int versionNumber)
        {
            outputFile.WriteLine("* No. of Components");
            outputFile.WriteLine(Format.IntToString(1, 5, ' '));

            outputFile.WriteLine("* Component No.");
            int componentNumber;
            if (currentPiece.FeedLeft)
            {
                componentNumber = 2;
            }
            else
            {
                componentNumber = 1;
            }
            outputFile.WriteLine(Format.IntToString(componentNumber, 5, ' '));

            outputFile.WriteLine("* Quantity");
            outputFile.WriteLine(Format.IntToString(currentPiece.Quantity, 5, ' '));

            outputFile.WriteLine("* Stock Size");
            outputFile.WriteLine(currentPiece.Section.StockSize);

            outputFile.WriteLine("* Grade");
            outputFile.WriteLine(currentPiece.Grade);

            outputFile.WriteLine("* Shape");
            outputFile.WriteLine(currentPiece.Section.Shape);

            int numberOfDecimalPlaces = 3;

            WriteSize(outputFile, currentPiece, versionNumber, numberOfDecimalPlaces);

            outputFile.WriteLine("* Weight and Area");
            // The fixed-width fields are simply joined together, so a value that overflows its
            // width runs straight into the next field.
            outputFile.WriteLine(Format.DblToString(currentPiece.Weight, 10, ' ', numberOfDecimalPlaces) +
                                 Format.DblToString(currentPiece.Area, 10, ' ', numberOfDecimalPlaces));

            outputFile.WriteLine("* Length");
            double length = currentPiece.Length;

            if (currentPiece.ExtendedPieceRequired)
            {
                length = currentPiece.ExtendedLength();
            }

            outputFile.WriteLine(Format.DblToString(length, 10, ' ', numberOfDecimalPlaces));

            outputFile.WriteLine("* Mitre F");
            outputFile.WriteLine(Format.DblToString(currentPiece.WebMitres[0], 8, ' ', 2));

            outputFile.WriteLine("* Mitre R");
            outputFile.WriteLine(Format.DblToString(currentPiece.WebMitres[1], 8, ' ', 2));


            outputFile.WriteLine("* Mitre FL");
            outputFile.WriteLine(Format.DblToString(currentPiece.FlangeMitres[0], 8, ' ', 2) +
                                 Format.DblToString(currentPiece.FlangeMitres[1], 8, ' ', 2));

        }

        /// <summary>
        /// Writes out the size line.
        /// </summary>
        /// <param name="outputFile">File stream</param>
        /// <param name="currentPiece">Current piece</param>
        /// <param name="versionNumber">The version number</param>
        /// <param name="numberOfDecimalPlaces">Used for formatting</param>
		private void WriteSize(StreamWriter outputFile, Piece currentPiece, int versionNumber, int numberOfDecimalPlaces)
        {
            StringBuilder sizeString = new StringBuilder();
            outputFile.WriteLine("* Size");

            int sectionParametersCount = currentPiece.Section.Parameters.Count;

            // Versions below 30 write each section parameter padded to width 10 with no separator.
            if (versionNumber < 30)
            {
                for (int index = 0; index < sectionParametersCount; index++)
                {
                    sizeString.Append(Format.DblToString(currentPiece.Section.Parameters[index], 10, ' ', 3));
                }
            }
            else
            {
                // The last parameter is written after the loop so that the line carries no
                // trailing comma. With an empty parameter list, this indexes -1 and throws.
                for (int index = 0; index < (sectionParametersCount - 1); index++)
                {
                    sizeString.Append(Format.DblToString(currentPiece.Section.Parameters[index], 0, ' ', numberOfDecimalPlaces));
                    sizeString.Append(mSeperator);
                }

                sizeString.Append(Format.DblToString(currentPiece.Section.Parameters[sectionParametersCount - 1], 0, ' ', numberOfDecimalPlaces));
            }

            outputFile.WriteLine(sizeString.ToString());
        }

        private void WriteScribeProfile(StreamWriter outputFile, int versionNumber, int numberOfDecimalPlaces, Fitting currentFitting, double xOffset)
        {
            // Every scribe contour is written under this header line, and the number of scribe
            // fittings is actually the contour count of this one fitting.
            string header = "*ScribeProfile";
            outputFile.WriteLine("*Number of Scribe Fittings");
            outputFile.WriteLine(Format.IntToString(currentFitting.Contours.Count, 0, ' '));

            foreach (ScribeContour contour in currentFitting.Contours)
            {
                // Each contour is preceded by "*" and the character for its scribe type. It is
                // then written without re-rotating, so its point order is kept.
                string scribeTypeChar = Cam.ConvertScribeTypeToChar(contour.ScribeProfileType);
                outputFile.WriteLine("*" + scribeTypeChar);
                this.OutputContour(outputFile, contour, header, versionNumber, numberOfDecimalPlaces, false, xOffset);
            }
        }

        /// <summary>
        /// Outputs the scribe data.
        /// </summary>
        /// <param name="outputFile">Output stream.</param>
        /// <param name="versionNumber">The version number.</param>
        /// <param name="numberOfDecimalPlaces">The number of decimal places.</param>
        /// <param name="xOffset">The scribing x offset.</param>
        private void OutputScribeData(StreamWriter outputFile, int versionNumber, int numberOfDecimalPlaces, double xOffset)
        {
            //existance flag
            int FittingsCount = mPiece.Fittings.Count;
            // The scribe block always begins with "*" and the section tag. The fitting count is
            // written even when it is 0.
            outputFile.WriteLine("*");

            outputFile.WriteLine("[ScribeData]");
            outputFile.WriteLine(Format.IntToString(FittingsCount, 0, ' '));

            foreach (Fitting fitting in mPiece.Fittings)
            {
                //label
                outputFile.WriteLine("[ScribeFitting]");
                //name
                outputFile.WriteLine(fitting.MarkName);

                //label
                outputFile.WriteLine("[ScribeProfiles]");
                var numberOfContour = fitting.Contours.Count;
                // These are the distinct faces, in the order they first appear. Each one gets a
                // single text-position line.
                List<Face> faceList = new List<Face>();

                foreach (ScribeContour c in fitting.Contours)
                {
                    Face face = c.Face;

                    if (!faceList.Contains(face))
                    {
                        faceList.Add(face);
                    }
                }

                // A fitting with no contours writes only its labels. The face count and the
                // profiles are left out.
                if (numberOfContour > 0)
                {
                    outputFile.WriteLine(Format.IntToString(faceList.Count, 0, ' '));
                    {

                        foreach (Face face in faceList)
                        {
                            double x, y, angle;
                            // The text position is computed per face using the values 8 and 10. X,
                            // Y and angle are written with 3 decimal places no matter what
                            // precision was passed in.
                            fitting.CalculateFittingText(8, 10, out x, out y, out angle, face);
                            string chartype = Utility.Utility.ConvertFaceToProfileChar(face);
                            outputFile.WriteLine(Format.DblToString(x, 0, ' ', 3) + mSeperator
                                + Format.DblToString(y, 0, ' ', 3) + mSeperator
                                + Format.DblToString(angle, 0, ' ', 3) + mSeperator
                               + chartype
                                );
                        }
                        // The scribe profiles are written once per fitting, after all of its face
                        // lines.
                        this.WriteScribeProfile(outputFile, versionNumber, numberOfDecimalPlaces, fitting, xOffset);
                    }

                }
            }
        }

        /// <summary>
        /// Sets all profiles so they are in the clockwise orientation and have the start point
        /// in the bottom left corner.
        /// </summary>
        private void OrderProfiles()
        {
            foreach (Profile currentProfile in mPiece.Profiles)
            {
                // The start point is set before the winding order. OutputContour does these two
                // steps in the reverse order.
                currentProfile.SetStartMinXMinY();
                currentProfile.SetRotation(Profile.WindingOrder.Clockwise);
            }
        }

        /// <summary>
        ///	Writes out the data for a contour.
        /// </summary>
        /// <param name="outputFile">File stream.</param>
        /// <param name="currentProfile">The profile we are writing out.</param>
        /// <param name="header">A header that goes with the profile.</param>
        /// <param name="versionNumber">The version number.</param>
        /// <param name="numberOfDecimalPlaces">The number of decimal places.</param>
        /// <param name="bRotate">If set to true the profile will be rotated so it is going in a
        /// clockwise direction and the start point will be in the bottom left corner.</param>
        /// <param name="xOffset">The x offset, used when we are extending pieces.</param>
        private void OutputContour(StreamWriter outputFile, Profile currentProfile, string header, int versionNumber, int numberOfDecimalPlaces, bool bRotate, double xOffset)
        {
            int numberOfPoints = currentProfile.ProfilePoints.Count;

            // A profile with no points writes nothing, not even its header, so readers see no
            // empty block.
            if (numberOfPoints > 0)
            {

                if (bRotate)
                {
                    currentProfile.SetRotation(Profile.WindingOrder.Clockwise);
                    currentProfile.SetStartMinXMinY();
                }

                // A face that is not a flange or web keeps this default, which is "*" followed by
                // a line break.
                string typeString = "*\n";

                outputFile.WriteLine(header);

                if (versionNumber < 30)
                {
                    outputFile.WriteLine(Format.IntToString(numberOfPoints, 5, ' '));
                }
                else
                {
                    outputFile.WriteLine(Format.IntToString(numberOfPoints, 0, ' '));
                }

                if (currentProfile.Face == Face.TopFlange)
                {
                    typeString = "*Top Flange";
                }
                else if (currentProfile.Face == Face.BottomFlange)
                {
                    typeString = "*Bot Flange";
                }
                else if (currentProfile.Face == Face.Web)
                {
                    typeString = "*Web Front";
                }
                else if (currentProfile.Face == Face.RearWeb)
                {
                    typeString = "*Web Back";
                }

                outputFile.WriteLine(typeString);

                string profileChar = Utility.Utility.ConvertFaceToProfileChar(currentProfile.Face);
                outputFile.WriteLine(profileChar);

                if (versionNumber < 30)
                {
                    // In versions below 30, a point is an X and Y field of width 10 each. A
                    // bevelled point adds the first and second bevel pairs, so it has six fields.
                    if (!currentProfile.Bevel)
                    {
                        foreach (ProfilePoint currentPoint in currentProfile.ProfilePoints)
                        {
                            // Only X gets the extension offset. Y and the bevel values are written
                            // as they are.
                            double x = currentPoint.WorldX + xOffset;
                            double y = currentPoint.WorldY;
                            outputFile.WriteLine(Format.DblToString(x, 10, ' ', 3) +
                                                Format.DblToString(y, 10, ' ', 3));
                        }
                    }
                    else
                    {
                        foreach (ProfilePoint currentPoint in currentProfile.ProfilePoints)
                        {
                            double x = (currentPoint.WorldX + xOffset);
                            double y = currentPoint.WorldY;

                            double xA;
                            double yA;
                            currentPoint.FirstBevel.Get(out xA, out yA);

                            double xB;
                            double yB;
                            currentPoint.SecondBevel.Get(out xB, out yB);

                            outputFile.Write(Format.DblToString(x, 10, ' ', 3) +
                                    Format.DblToString(y, 10, ' ', 3));

                            outputFile.Write(Format.DblToString(xA, 10, ' ', 3) +
                                    Format.DblToString(yA, 10, ' ', 3));

                            outputFile.Write(Format.DblToString(xB, 10, ' ', 3) +
                                    Format.DblToString(yB, 10, ' ', 3) + Environment.NewLine);
                        }
                    }
                }
                else
                {
                    // In version 3.0, unbevelled points are padded with four zero values. This
                    // keeps the field count equal to that of a bevelled point: X, Y and the two
                    // bevel pairs.
                    if (!currentProfile.Bevel)
                    {
                        foreach (ProfilePoint currentPoint in currentProfile.ProfilePoints)
                        {
                            double x = (currentPoint.WorldX + xOffset);
                            double y = currentPoint.WorldY;

                            outputFile.WriteLine(
                                     Format.DblToString(x, 0, ' ', numberOfDecimalPlaces) + mSeperator +
                                     Format.DblToString(y, 0, ' ', numberOfDecimalPlaces) + ",0.0,0.0,0.0,0.0"
                                    );
                        }
                    }
                    else
                    {
                        foreach (ProfilePoint currentPoint in currentProfile.ProfilePoints)
                        {
                            double x = (currentPoint.WorldX + xOffset);
                            double y = currentPoint.WorldY;

                            double xA;
                            double yA;
                            currentPoint.FirstBevel.Get(out xA, out yA);

                            double xB;
                            double yB;
                            currentPoint.SecondBevel.Get(out xB, out yB);

                            outputFile.Write(
                                Format.DblToString(x, 0, ' ', numberOfDecimalPlaces) + mSeperator +
                                Format.DblToString(y, 0, ' ', numberOfDecimalPlaces) + mSeperator);

                            outputFile.Write(
                                Format.DblToString(xA, 0, ' ', numberOfDecimalPlaces) + mSeperator +
                                Format.DblToString(yA, 0, ' ', numberOfDecimalPlaces) + mSeperator);

                            outputFile.Write(
                                Format.DblToString(xB, 0, ' ', numberOfDecimalPlaces) + mSeperator +
                                Format.DblToString(yB, 0, ' ', numberOfDecimalPlaces) + Environment.NewLine
                                );
                        }
                    }
                }
            }
        }

        /// <summary>
        ///	Writes out the data for a contour.
        /// </summary>
        /// <param name="outputFile">File stream.</param>
        /// <param name="currentContour">The contour we are writing out.</param>
        /// <param name="header">A header that goes with the profile.</param>
        /// <param name="versionNumber">The version number.</param>
        /// <param name="numberOfDecimalPlaces">The number of decimal places.</param>
        /// <param name="bRotate">If set to true the profile will be rotated so it is going in a
        /// clockwise direction and the start point will be in the bottom left corner.</param>
        /// <param name="xOffset">The x offset, used when we are extending pieces.</param>
        private void OutputContour(StreamWriter outputFile, Contour currentContour, string header, int versionNumber, int numberOfDecimalPlaces, bool bRotate, double xOffset)
        {
            // The contour is wrapped in a new Profile. Any rotation therefore changes that
            // wrapper, not the contour itself.
            Profile profile = new Profile(currentContour);
            OutputContour(outputFile, profile, header, versionNumber, numberOfDecimalPlaces, bRotate, xOffset);

        }
        /// <summary>
        /// Writes all required contours data to the cam file.
        /// </summary>
        /// <param name="outputFile">File stream.</param>
        /// <param name="versionNumber">The version number.</param>
        /// <param name="numberOfDecimalPlaces">The number of decimal places.</param>
        /// <param name="xOffset">The x offset.</param>
        private void WriteContours(StreamWriter outputFile, int versionNumber, int numberOfDecimalPlaces, double xOffset)
        {
            // A piece with no profiles writes no contour section at all, not even the profile
            // count line.
            if (this.mPiece.Profiles.Count == 0)
            {
                return;
            }

            outputFile.WriteLine("* Profile, No of points");
            // The profile count here is always written as 0. The contour blocks follow under their
            // own headers.
            outputFile.WriteLine("0");

            this.OrderProfiles();

            string header = "*Contour data";

            //Keep track of which profiles have been written out so that we don't repeat profiles
            List<bool> profilesWritten = new List<bool>();

            for (int index = 0; index < this.mPiece.Profiles.Count; index++)
            {
                profilesWritten.Add(false);
            }

            // The faces for the four codes in "ouvh" are written first, in that order, using the
            // first profile found on each face. The remaining profiles follow in list order.
            for (int index = 0; index < 4; index++)
            {
                //Get the face for the code at the current index
                Face face = Utility.Utility.GetFaceFromProfileCode("ouvh"[index].ToString());

                //Get the index of the profile with that particular face
                int profileIndex = mPiece.GetFirstProfileIndex(face);

                // The flags stop a profile that was matched by more than one code from being
                // written twice.
                if ((profileIndex != -1) && (!profilesWritten[profileIndex]))
                {
                    Profile profile = mPiece.Profiles[profileIndex];
                    this.OutputContour(outputFile, profile, header, versionNumber, numberOfDecimalPlaces, true, xOffset);
                    profilesWritten[profileIndex] = true;
                }
            }

            int profileCount = mPiece.Profiles.Count;

            //Now check if there are any unwritten profiles- see CAD 425
            for (int index = 0; index < profileCount; index++)
            {
                if (!profilesWritten[index])
                {
                    Profile profile = mPiece.Profiles[index];
                    this.OutputContour(outputFile, profile, header, versionNumber, numberOfDecimalPlaces, true, xOffset);
                    profilesWritten[index] = true;
                }
            }
        }

        /// <summary>
        /// Writes the profile.
        /// </summary>
        /// <param name="outputFile">File stream.</param>
        /// <param name="versionNumber">The version number.</param>
        /// <param name="xOffset">The x offset.</param>
        private void WriteProfile(StreamWriter outputFile, int versionNumber, double xOffset)
        {
            //Get number of rearweb profiles
            int numberOfRearWebProfiles = mPiece.Profiles.Where(x => x.Face == Face.RearWeb).Count();

            //write out the profile- these are the 's' profile codes, i.e. co-ordinates on the iron
            //surface. Only write out the ones on the rear web as the bolt holes will be drilled from the rear web
            outputFile.WriteLine("* Profile, No of points");

            //If none return 0
            if (numberOfRearWebProfiles < 1)
            {
                // When there are no rear web profiles, the count is written as 0 and the section
                // ends there.
                outputFile.WriteLine("0");
                return;
            }

            foreach (Profile currentProfile in mPiece.Profiles)
            {
                if (currentProfile.Face != Face.RearWeb)
                {
                    continue;
                }
                int numberOfProfilePoints = currentProfile.ProfilePoints.Count;

                string numberOfProfilePointsString;

                if (numberOfProfilePoints > 0)
                {
                    // The count is one more than the number of points, because the start point is
                    // written again at the end to close the shape.
                    numberOfProfilePointsString = Format.IntToString(numberOfProfilePoints + 1, 5, ' ');
                }
                else
                {
                    numberOfProfilePointsString = Format.IntToString(numberOfProfilePoints, 5, ' ');
                }

                outputFile.WriteLine(numberOfProfilePointsString);

                if (numberOfProfilePoints > 0)
                {
                    // Only the winding order is set here. The start point is picked by the search
                    // below.
                    currentProfile.SetRotation(Profile.WindingOrder.Clockwise);

                    //We are going to work out where the bottom left corner on the point is.
                    //This is so we can tell the cam the correct start point- this is important with CAD-555
                    int startPosition = 0;
                    ProfilePoint currentPoint;
                    double lowX, lowY;

                    currentProfile.ProfilePoints[0].Point.Get(out lowX, out lowY);

                    for (int index = 1; index < numberOfProfilePoints; index++)
                    {
                        currentPoint = currentProfile.ProfilePoints[index];

                        double x;
                        double y;

                        currentPoint.Point.Get(out x, out y);

                        // X values within 0.5 of each other count as the same column, and the
                        // higher Y wins there. Otherwise the lower X wins. For example, (10,5) and
                        // (10.3,20) pick the second point.
                        if (Math.Abs(x - lowX) < 0.5)
                        {
                            if (y > lowY)
                            {
                                startPosition = index;
                                lowX = x;
                                lowY = y;
                            }
                        }
                        else
                            if (x < lowX)
                            {
                                startPosition = index;
                                lowX = x;
                                lowY = y;
                            }
                    }

                    int position = startPosition;
                    int decimalPlaces;
                    double outputX;
                    double outputY;

                    // This walks once round the ring, starting at startPosition and wrapping from
                    // the last index back to 0. Each point is written exactly once.
                    do
                    {
                        //Create a profile point
                        ProfilePoint profilePoint = currentProfile.ProfilePoints[position];

                        outputX = profilePoint.WorldX + xOffset;
                        outputY = profilePoint.WorldY;

                        decimalPlaces = 3;

                        // Above 10000 only 2 decimal places are written. This presumably keeps the
                        // value within the field width of 8 used in the older format.
                        if ((outputX > 10000) || (outputY > 10000))
                        {
                            decimalPlaces = 2;
                        }

                        if (versionNumber < 30)
                        {
                            outputFile.WriteLine(
                            Format.DblToString(outputX, 8, ' ', decimalPlaces) +
                            Format.DblToString(outputY, 8, ' ', decimalPlaces) + "    1");
                        }
                        else
                        {
                            outputFile.WriteLine(
                            Format.DblToString(outputX, 0, ' ', decimalPlaces) + mSeperator +
                            Format.DblToString(outputY, 0, ' ', decimalPlaces) + mSeperator + "1");

                        }

                        // The index wraps back to 0 after the last point. Because of this the
                        // do-while ends back at startPosition.
                        if (position == (numberOfProfilePoints - 1))
                        {
                            position = 0;
                        }
                        else
                        {
                            position += 1;
                        }
                    }
                    while (position != startPosition);

                    // The start point is written again, with the same precision rule, so that the
                    // contour is closed.
                    ProfilePoint startPoint = currentProfile.ProfilePoints[startPosition];

                    outputX = startPoint.WorldX + xOffset;
                    outputY = startPoint.WorldY;

                    //Write the start position out at the end as we need it to be closed
                    decimalPlaces = 3;

                    if ((outputX > 10000) || (outputY > 10000))
                    {
                        decimalPlaces = 2;
                    }

                    if (versionNumber < 30)
                    {
                        outputFile.WriteLine(
                        Format.DblToString(outputX, 8, ' ', decimalPlaces) +
                        Format.DblToString(outputY, 8, ' ', decimalPlaces) + "    1");
                    }
                    else
                    {
                        outputFile.WriteLine(
                        Format.DblToString(outputX, 0, ' ', decimalPlaces) + mSeperator +
                        Format.DblToString(outputY, 0, ' ', decimalPlaces) + mSeperator + "1");
                    }

                }
            }
        }

        /// <summary>
        /// Writes out the shape profile data.
        /// </summary>
        /// <param name="outputFile">The output file.</param>
        /// <param name="numberOfDecimalPlaces">The number of decimal places.</param>
        private void WriteShapeProfile(StreamWriter outputFile, int numberOfDecimalPlaces)
        {

            // This section is written for every piece from version 2.0 on, so ShapeProfileData
            // must be set.
            var currentProfile = mPiece.ShapeProfileData;

            //write out the new shape profile section. This can be executed for all pieces now.
            outputFile.WriteLine("*");
            outputFile.WriteLine("[ShapeProfile]");
            outputFile.WriteLine("P");
            outputFile.WriteLine(Format.DblToString(currentProfile.Thickness, 0, ' ', numberOfDecimalPlaces));
            int numberOfVertices = currentProfile.NumberOfVertices;
            outputFile.WriteLine(Format.IntToString(numberOfVertices, 0, ' '));
            for (int i = 0; i < numberOfVertices; i++)
            {
                ShapeProfileVertex spv = currentProfile.Vertices[i];
                // The seventeen fields are joined by commas in a fixed order. A reader expects
                // exactly this order and count.
                string v = Format.DblToString(spv.X, 0, ' ', numberOfDecimalPlaces) + "," +
                    Format.DblToString(spv.Y, 0, ' ', numberOfDecimalPlaces) + "," +
                    Format.DblToString(spv.Radius, 0, ' ', numberOfDecimalPlaces) + "," +
                    spv.ContourFaceCode + "," +
                    spv.HoleFaceCode + "," +
                    Format.DblToString(spv.ContourYOriginX, 0, ' ', numberOfDecimalPlaces) + "," +
                    Format.DblToString(spv.ContourYOriginY, 0, ' ', numberOfDecimalPlaces) + "," +
                    Format.DblToString(spv.ContourYDirectionX, 0, ' ', numberOfDecimalPlaces) + "," +
                    Format.DblToString(spv.ContourYDirectionY, 0, ' ', numberOfDecimalPlaces) + "," +
                    Format.DblToString(spv.HoleYOriginX, 0, ' ', numberOfDecimalPlaces) + "," +
                    Format.DblToString(spv.HoleYOriginY, 0, ' ', numberOfDecimalPlaces) + "," +
                    Format.IntToString(spv.HoleYDirection, 0, ' ') + "," +
                    Format.IntToString(spv.CentreOrigin, 0, ' ') + "," +
                     Format.DblToString(spv.PlateThickness, 0, ' ', numberOfDecimalPlaces) + "," +
                    Format.DblToString(spv.MinYBoundary, 0, ' ', numberOfDecimalPlaces) + "," +
                    Format.DblToString(spv.MaxYBoundary, 0, ' ', numberOfDecimalPlaces) + "," +
                    Format.DblToString(spv.SideBoundary, 0, ' ', numberOfDecimalPlaces);
                outputFile.WriteLine(v);
            }

            // The direction is written after all the vertices, as the last line of the section.
            outputFile.WriteLine(Format.IntToString(currentProfile.Direction, 0, ' '));
        }
        /// <summary>
        /// Writes out all required hole data to the cam file.
        /// </summary>
        /// <param name="outputFile">File stream.</param>
        /// <param name="currentPiece">Current piece.</param>
        /// <param name="versionNumber">Version number of the cam file we are currently writing out.</param>
        /// <param name="numberOfDecimalPlaces">The number of decimal places.</param>
        /// <param name="xOffset">The x offset.</param>
        private void WriteHoles(StreamWriter outputFile, Piece currentPiece, int versionNumber, int numberOfDecimalPlaces, double xOffset)
        {
            // With both widths at 1, no padding is added to the column header.
            int indexWidth = 1;
            int typeWidth = 1;

            //Add any required virtual holes
            currentPiece.HoleList.AddVirtualHoles();

            //Sort the holes so that they don't jump all over the place when we are drilling them out.
            currentPiece.HoleList.Sort();

            //Write out the count to the cam file
            outputFile.WriteLine("* No. of lines of drill data");
            int holeCount = currentPiece.HoleList.Count;
            // The count is written even when it is 0. In that case no column header follows.
            outputFile.WriteLine(Format.IntToString(holeCount, 5, ' '));

            if (holeCount > 0)
            {
                //Some string stuff- index used to create out header
                string indexString = string.Empty;

                if (indexWidth > 1)
                {
                    indexString = new string(' ', indexWidth - 1);
                }

                string typeString = string.Empty;

                if (typeWidth > 1)
                {
                    typeString = new string(' ', typeWidth - 1);
                }

                // fill in the header for the output file
                StringBuilder holeHeader = new StringBuilder("*  " + indexString + "X-ABS A " + typeString + "     DIM    TOOL   TYPE   SLOT");

                outputFile.WriteLine(holeHeader);

                //Write out all required holes to the cam file
                for (int index = 0; index < holeCount; index++)
                {
                    WriteHole(outputFile, currentPiece.HoleList[index], versionNumber, numberOfDecimalPlaces, xOffset);
                }
            }
        }

        /// <summary>
        /// Writes one hole out to the cam file.
        /// </summary>
        /// <param name="outputFile">File stream.</param>
        /// <param name="currentHole">The current hole to output to cam file.</param>
        /// <param name="versionNumber">Version number of the cam file we are currently writing out.</param>
        /// <param name="numberOfDecimalPlaces">The number of decimal places.</param>
        /// <param name="xOffset">The x off set.</param>
        private void WriteHole(StreamWriter outputFile, Hole currentHole, int versionNumber, int numberOfDecimalPlaces, double xOffset)
        {
            string axisCode = string.Empty;
            StringBuilder xString = new StringBuilder(string.Empty);
            string yString = string.Empty;
            string hrefString = string.Empty;
            string diaString = string.Empty;
            string toolString = string.Empty;
            string typeString = string.Empty;
            string slotString = " ";
            string directionString = string.Empty;
            StringBuilder slotIDString = new StringBuilder(string.Empty);

            double diameter = currentHole.Diameter;
            int diameterDecimal = 1;
            int xDecimal = 0;
            int yDecimal = 1;
            int yOffset = 0;

            //By setting the stamp tool code to nothing when we get invalid values for y/diameter, 
            //we are able to write out y value of 0 without causing the cam to whinge (as tool needs 
            //diameter, type and y)
            typeString = string.Empty;

            // A stamp has no Y, diameter or tool. In versions below 30 it writes only X, the "s"
            // axis code and blank fields.
            if (currentHole.ToolType == ToolType.Stamp)
            {
                axisCode = "s";
                yString = string.Empty;
                diaString = string.Empty;
                toolString = string.Empty;
            }
            else
            {
                if (versionNumber < 30)
                {
                    //Round the diameter to the nearest whole number as they are only used to write boltholes
                    diameter = Math.Floor(currentHole.Diameter + 0.5);
                    diaString = Format.DblToString(diameter, 6, ' ', 1);
                }
                else
                {
                    diaString = Format.DblToString(diameter, 0, ' ', numberOfDecimalPlaces);
                }


                // A zero diameter writes a blank tool and the slot flag "m", so that the hole is
                // not treated as a drilled tool.
                if (diameter < 0.001)
                {
                    toolString = " ";
                    slotString = "m";
                }
                else
                {
                    toolString = Cam.ConvertToolTypeToCode(currentHole.ToolType);
                }

                if (currentHole.HoleDirection == ProfileDirection.Positive)
                {
                    directionString = "+";
                }
                else
                {
                    directionString = "-";
                }

                axisCode = Cam.ConvertFaceCodeToAxisCode(currentHole.Face);

                // Build up the string for the SlotID to go out
                if (currentHole.SlotId > 0)
                {
                    // The slot ID is "S" followed by the number. Because typeString is always
                    // empty here, this pads with 5 spaces, the same as the no-slot case.
                    string tempString = Format.IntToString(currentHole.SlotId, 4, ' ');
                    slotIDString.Append(tempString.TrimStart());
                    slotIDString.Insert(0, "S");

                    string leftPad = new string(' ', (5 - typeString.Length));
                    slotIDString.Append(leftPad);
                }
                else
                {
                    string leftPad = new string(' ', 5);
                    slotIDString.Append(leftPad);
                }

                //calculate new y value, relative to reference on
                double camY = ConvertYValueToCamY(currentHole.Y, currentHole.HoleRef, currentHole.Face, currentHole.ParentPiece);

                hrefString = Cam.ConvertHoleReferenceTypeToCode(currentHole.HoleRef, currentHole.SlotId);

                if (versionNumber < 30)
                {
                    // Y is rounded to 0 decimal places and then written with 1 decimal place, so
                    // the output always ends in ".0".
                    camY = Format.RoundToDP(camY, yOffset);
                    yString = Format.DblToString(camY, 7 + yDecimal, ' ', yDecimal);
                }
                else
                {
                    yString = Format.DblToString(camY, 0, ' ', numberOfDecimalPlaces) + mSeperator;
                }
            }

            if (versionNumber < 30)
            {
                // X is rounded to a whole number before the offset is added. The offset is not
                // rounded.
                double worldX = Format.RoundToDP(currentHole.WorldX, xDecimal) + xOffset;

                xString.Append(Format.DblToString(worldX, 7 + diameterDecimal, ' ', diameterDecimal) + " " + axisCode);
                xString.Append(" " + yString + hrefString + " " + diaString + " " + slotString + "  " + toolString + directionString + "     " + slotIDString);
            }
            else
            {
                // Version 3.0 writes empty fields where older versions write a single space.
                if (toolString.Equals(" "))
                {
                    toolString = string.Empty;
                }

                if (slotString.Equals(" "))
                {
                    slotString = string.Empty;
                }

                if (numberOfDecimalPlaces < 9)
                {
                    // In version 3.0, X is WorldX plus the extension offset, as in the older
                    // format, but not rounded.
                    double xVal = currentHole.WorldX + xOffset;
                    xString.Append(Format.DblToString(xVal, 0, ' ', numberOfDecimalPlaces) + mSeperator + axisCode);
                }

                // yString already ends with a comma, so Y and the hole reference share the field
                // boundary. For example, "150.0,T".
                xString.Append(mSeperator + yString + hrefString + mSeperator + diaString + mSeperator + slotString + mSeperator + toolString + directionString + mSeperator + slotIDString);
            }
            outputFile.WriteLine(xString);
        }

        /// <summary>
        /// This method converts holle y into its linear position y relative to the x-axis
        /// </summary>
        /// <param name="value">the value of y hole in one of the three hole references available..</param>
        /// <param name="holeReference">the hole referece it could be one of the three possible references.</param>
        /// <param name="face">The face of that contain the X hole is it web or flange.</param>
        /// <param name="currentPiece">the current piece the contain the current hole.</param>
        /// <returns>The new calcualted y.</returns>
        private static double ConvertYValueToCamY(double value, HoleReference holeReference, Face face, Piece currentPiece)
        {
            // offset to be used in calculation
            int offSet = 0;
            double partWidth = 0.0;        //Total length along face

            if (face == Face.TopFlange || face == Face.BottomFlange)
            {
                partWidth = currentPiece.Section.Width;
                // offSet is the divisor for the centre-line references. Angles always use -1,
                // which flips the sign of those results.
                offSet = -1; //Top & Bottom flanges are measured upwards from bottom as y
            }
            else if (face == Face.Web || face == Face.RearWeb)
            {
                offSet = 1;
                partWidth = currentPiece.Section.Depth;
            }

            // This override comes after the face checks, so for an angle it applies on every face.
            if (currentPiece.IsAAngle())
                offSet = -1;

            double result;

            switch (holeReference)
            {
                case HoleReference.TopEdge:

                    if (currentPiece.IsAAngle())
                    {
                        //no calculation needed - cam convention
                        result = value;
                    }
                    else if (face == Face.Web || face == Face.RearWeb)
                    {
                        // For webs, a Y measured from the top edge is turned into a distance from
                        // the bottom. For example, with a depth of 300, Y 50 gives 250.
                        result = partWidth - value;
                    }
                    else
                    {
                        result = value;
                    }

                    break;

                case HoleReference.CentreLineNegativeDirection:
                    // The centre-line value is twice Y minus the width, divided by the sign. For
                    // example, Y 120 and width 200 give 40 with sign 1, or -40 with sign -1.
                    result = ((2 * value) - partWidth) / offSet;
                    break;

                case HoleReference.CentreLinePositiveDirection:
                    result = (partWidth - (2 * value)) / offSet;
                    break;

                default:
                    // If the face is neither a flange nor a web, offSet stays 0, and a centre-line
                    // reference would divide by zero and give infinity or NaN.
                    result = value;
                    break;
            }

            return result;
        }



    }
}
