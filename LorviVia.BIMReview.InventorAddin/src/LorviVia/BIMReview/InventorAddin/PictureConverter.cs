/*
 * Converts a System.Drawing Image into an OLE IPictureDisp by calling AxHost's protected static
 * GetIPictureFromPicture from a subclass that outside code cannot construct.
 */
namespace LorviVia.BIMReview.InventorAddin
{
    using System.Drawing;
    using System.Windows.Forms;

    public class PictureConverter : AxHost
    {
        private PictureConverter() : base(string.Empty)
        {
        }

        public static stdole.IPictureDisp ImageToPictureDisp(Image image)
        {
            return (stdole.IPictureDisp)GetIPictureFromPicture(image);
        }
    }
}
