/*
 * Reads a counter-sunk hole catalogue from a text file into a list of records, and finds the
 * record that matches a hole. Load reads the file line by line and passes each line to
 * ProcessLine. ProcessLine keeps only lines that hold a code followed by five numbers. The records
 * build up in mGeometryList, which GetGeometryRecord then scans by hole code and diameter. Load
 * reports read failures through Output.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using TALLENEX.StruCam.Utility;
using System.IO;

namespace TALLENEX.StruCam
{
    public class CounterSunkGeometry
    {
        /// <summary>
        /// Only ProcessLine adds to this list and GetGeometryRecord reads it. Nothing clears it, so
        /// each Load call appends to whatever earlier calls loaded.
        /// </summary>
        private List<CounterSunkGeometryRecord> mGeometryList; 

        public CounterSunkGeometry()
        {
            mGeometryList = new List<CounterSunkGeometryRecord>(); 

        }

        /// <summary>
        /// Returns false only when opening or reading the file throws; records added before the
        /// exception stay in the list. Malformed lines are skipped silently, and the result is
        /// still true.
        /// </summary>
        public bool Load(string fileName)
        {
            bool result = true; 
            StreamReader sr = null; 
            try
            {

                using (sr = new StreamReader(fileName))
                {
                    int lineNumber = 0;
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        lineNumber++;
                        ProcessLine(line); 
                    }
                }
            }
            catch (Exception e)
            {
                result = false; 
                // The catalogue message is formatted with the file name and then the exception
                // text.
                string outputMessage = GeneralStrings.UnableToLoadCatalogue;
                Output.OutputMessage(String.Format(CultureInfo.InvariantCulture, outputMessage,
                                                   fileName,
                                                   e.Message), true);
            }
            finally
            {
                if (sr != null) sr.Close();
            }

            return result; 
        }

        private void ProcessLine(string line)
        {
            //don't process comment lines 
            string trimmedText = line.Trim();
            // Blank or whitespace-only lines stop here, and a '*' as the first non-blank character
            // marks a comment line.
            if (trimmedText.Length > 0)
            {
                if (trimmedText[0] != '*')
                {
                    //we have a valid line so process 
                    //should be 
                    //A05 5.0 5.7 7.5 4.4 90.0
                    string[] columns = trimmedText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // RemoveEmptyEntries lets columns be separated by several spaces. A line with
                    // any other column count is dropped, and so is a tab-separated line, because
                    // it splits into a single column.
                    if (columns.Length == 6)
                    {
                        string name;  
                        bool failureInParse = false; 
                        if (!String.IsNullOrEmpty(columns[0]))
                        {
                            name = columns[0].Trim();
                            double[] arrayOfDoubles = new double[5];
                            for (int i = 0; i < 5; i++)
                            {
                                double value;
                                // Parsing uses the invariant culture, so '.' is the decimal point
                                // whatever the machine locale. The first value that fails to parse
                                // abandons the whole line.
                                if (Double.TryParse(columns[i + 1], NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                                {
                                    arrayOfDoubles[i] = value;
                                }
                                else
                                {
                                    failureInParse = true;
                                    break;
                                }
                            }
                            if (!failureInParse)
                            {
                                // For the line "A05 5.0 5.7 7.5 4.4 90.0" this builds code A05
                                // with BoltDiameter 5.0, HoleDiameter 5.7, HeadDiameter 7.5,
                                // HoleDepth 4.4 and Angle 90.0.
                                CounterSunkGeometryRecord geometry = new CounterSunkGeometryRecord(name,
                                    arrayOfDoubles[0]/*BoltDiameter*/,
                                    arrayOfDoubles[1]/*HoleDiameter*/,
                                    arrayOfDoubles[2]/*HeadDiameter*/,
                                    arrayOfDoubles[3]/*HoleDepth*/,
                                    arrayOfDoubles[4]/*Angle*/);
                                mGeometryList.Add(geometry);
                            }

                        }


                    }
                }
            }
        }

        //A hole in the catalogue is considered equal to a PAR Hole if both 
        //are Countersunk(Same HoleCode) and both have same value for HoleDiameter
        public bool GetGeometryRecord(Hole currentHole,out CounterSunkGeometryRecord counterSunkGeometry)
        {
            // The loop never stops early, so when several records match, the last one in file
            // order is returned. The code is compared as the exact, case-sensitive text of
            // HoleCode.ToString(), and the diameters are compared by Checks.TolEQ with 0.001.
            bool recordFound = false;
            counterSunkGeometry = null;
            foreach (CounterSunkGeometryRecord record in mGeometryList)
            {
                if (currentHole.HoleCode.ToString() == record.HoleTypeCode &&
                    Checks.TolEQ(currentHole.Diameter,record.HoleDiameter,0.001))
                {
                    recordFound = true;
                    counterSunkGeometry = record; 
                }
            }
            return recordFound; 
        }
        
    }

    public class CounterSunkGeometryRecord
    {
        /// <summary>
        /// This is the floor that the four dimension setters clamp negative values to.
        /// </summary>
        private const double ZERO = 0;
        private string mHoleTypeCode;
        private double mBoltDiameter;             // BoltDia
        private double mHoleDiameter;             // PilotDia
        private double mHeadDiameter;             // HeadDia
        private double mHoleDepth;                // PilotDepth
        private double mAngle;                    // Angle       (Degrees)

        /// <summary>
        /// Leaves HoleTypeCode null and all the numbers at zero.
        /// </summary>
        public CounterSunkGeometryRecord()
        {
        }

        public CounterSunkGeometryRecord(string holeType,double boltDiameter,double holeDiameter,
            double headDiameter,double holeDepth,double angle)
        {
            HoleTypeCode = holeType;
            BoltDiameter = boltDiameter;
            HoleDiameter = holeDiameter;
            HeadDiameter = headDiameter;
            HoleDepth = holeDepth;
            Angle = angle;
    
        }

        public double Angle
        {
            get
            {
                return this.mAngle;
            }
            set
            {
                this.mAngle = value;
            }
        }

        public double HoleDepth
        {
            get
            {
                return this.mHoleDepth;
            }
            set
            {
                // A negative depth such as -2.0 is stored as 0. Only the four dimensions are
                // clamped; Angle and HoleTypeCode keep any value they are given.
                if (value < ZERO)
                    value = ZERO;
                this.mHoleDepth = value;
            }
        }

        public double HeadDiameter
        {
            get
            {
                return this.mHeadDiameter;
            }
            set
            {
                if (value < ZERO)
                    value = ZERO;
                this.mHeadDiameter = value;
            }
        }

        public double HoleDiameter
        {
            get
            {
                return this.mHoleDiameter;
            }
            set
            {
                if (value < ZERO)
                    value = ZERO;
                this.mHoleDiameter = value;
            }
        }

        public double BoltDiameter
        {
            get
            {
                return this.mBoltDiameter;
            }
            set
            {
                if (value < ZERO)
                    value = ZERO;
                this.mBoltDiameter = value;
            }
        }

        public String HoleTypeCode
        {
            get
            {
                return this.mHoleTypeCode;
            }
            set
            {
                this.mHoleTypeCode = value;
            }
        }

    }
}
