/*
 * Bundles the names, directories, mark records and loaded catalogues that are handed to object
 * processing as one settings object.
 */
using System.Collections.Generic;


namespace TALLENEX.StruCam
{
    public class ObjectOptions
    {
        public ObjectOptions()
        {
            // Token starts empty; every other property starts null.
            this.Token = "";
        }
        public string ModelName { get; set; }
        public string OutputDirectory { get; set; }
        public string CamFileLocation { get; set; }
        public List<MarkRecord> MarkRecordList { get; set; }
        public object ParObject { get; set; }
        public StandardFlats StdFlats { get; set; }
        public StocksizeCatalog Catalog { get; set; }
        public CounterSunkGeometry CounterSunk { get; set; }
        public string Token { get; set; }
        public string ContractName { get; set; }
        public string InstallationDirectory { get; set; }
    }
}
