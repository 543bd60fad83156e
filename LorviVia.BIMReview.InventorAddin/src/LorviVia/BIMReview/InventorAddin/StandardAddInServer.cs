namespace LorviVia.BIMReview.InventorAddin
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using AC.Applications.StruWalker.Controls;
    using AC.Shared.StruCad;
    using Inventor;

    /// <summary>
    /// The add-in server Inventor starts through the .addin manifest: one button that exports the
    /// active assembly to a review document.
    /// </summary>
    [Guid("9A3F6B2E-58C1-4D7A-B0E4-7C2D1F8A6E53")]
    [ComVisible(true)]
    public class StandardAddInServer : ApplicationAddInServer
    {
        /// <summary>
        /// The add-in's client ID, as the manifest gives it.
        /// </summary>
        private const string ClientId = "{9A3F6B2E-58C1-4D7A-B0E4-7C2D1F8A6E53}";

        /// <summary>
        /// The assembly panel's command bar, where the button goes.
        /// </summary>
        private const string AssemblyCommandBar = "AMxAssemblyPanelCmdBar";

        private Inventor.Application mInventor;
        private ButtonDefinition mExportButton;

        /// <summary>
        /// Keeps the application and makes the export button with its icons; on the first
        /// activation the button also goes onto the assembly command bar.
        /// </summary>
        public void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime)
        {
            mInventor = AddInSiteObject.Application;
            using (Bitmap smallIcon = new Bitmap(16, 16))
            using (Bitmap largeIcon = new Bitmap(32, 32))
            {
                mExportButton = mInventor.CommandManager.ControlDefinitions.AddButtonDefinition(
                    "Export to BIM Review", "LorviVia.BIMReview.Export", ClientId,
                    "Exports the assembly to a BIM Review file", "Export to BIM Review",
                    PictureConverter.ImageToPictureDisp(smallIcon), PictureConverter.ImageToPictureDisp(largeIcon),
                    ButtonDisplayEnum.kAlwaysDisplayText);
            }
            mExportButton.OnExecute += OnExportExecute;
            mInventor.CommandManager.CommandCategories.Add("BIM Review", "LorviVia.BIMReview.Category", ClientId).Add(mExportButton);
            if (FirstTime)
            {
                mInventor.UserInterfaceManager.CommandBars[AssemblyCommandBar].Controls.AddButton(mExportButton);
            }
        }

        /// <summary>
        /// Lets the button and the application go.
        /// </summary>
        public void Deactivate()
        {
            if (mExportButton != null)
            {
                mExportButton.OnExecute -= OnExportExecute;
            }
            mExportButton = null;
            mInventor = null;
        }

        /// <summary>
        /// Runs the add-in's one command, the export, whatever the ID.
        /// </summary>
        public void ExecuteCommand(int CommandID)
        {
            Export();
        }

        /// <summary>
        /// The add-in exposes no automation objects.
        /// </summary>
        public object Automation
        {
            get { return null; }
        }

        private void OnExportExecute(NameValueMap Context)
        {
            Export();
        }

        /// <summary>
        /// Exports the active assembly document to the file chosen in the save dialog.
        /// </summary>
        private void Export()
        {
            StruWalkerDocument document = CreateDocument((AssemblyDocument)mInventor.ActiveDocument);
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = StruCadSystemStrings.StruWalkerFileCaption + " (*.bswx)|*.bswx";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    document.SerializeToFileExt(dialog.FileName, StruWalkerDocument.FileFormat.Binary, new AdditionalSerialisedData());
                }
            }
        }

        /// <summary>
        /// A review document with one model named after the document: an assembly for the
        /// document, carrying its properties as attributes, and one inside it for each component
        /// occurrence, carrying the occurrence's name.
        /// </summary>
        internal static StruWalkerDocument CreateDocument(AssemblyDocument assemblyDocument)
        {
            StruWalkerDocument document = new StruWalkerDocument(0x0D);
            StruWalkerModel model = new StruWalkerModel(StruWalkerModel.ModelSource.Inventor)
            {
                Identifier = Guid.NewGuid().ToString(),
                Name = ((_Document)assemblyDocument).DisplayName
            };
            model.BeginModelUpdate();
            Assembly top = new Assembly(model);
            foreach (PropertySet propertySet in assemblyDocument.PropertySets)
            {
                foreach (Property property in propertySet)
                {
                    SetAttribute(model, top, property.Name, property.Value);
                }
            }
            foreach (ComponentOccurrence occurrence in assemblyDocument.ComponentDefinition.Occurrences)
            {
                Assembly assembly = new Assembly(model) { ParentAssembly = top };
                SetAttribute(model, assembly, "Name", occurrence.Name);
                model.AddAssembly(assembly);
            }
            model.AddAssembly(top);
            model.EndModelUpdate();
            document.AddModel(model);
            return document;
        }

        /// <summary>
        /// Sets an attribute, defining it by its value's type when the model has no definition of
        /// that name yet; the first definition of a name wins.
        /// </summary>
        private static void SetAttribute(StruWalkerModel model, Assembly assembly, string name, object value)
        {
            if (model.GetAttributeDefinition(name) == null)
            {
                model.AddAttributeDefinition(name, value == null ? typeof(string) : value.GetType());
            }
            assembly.SetAttribute<object>(name, value);
        }
    }
}
