using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace LorviVia.BIMReview.SolidWorks2013Addin
{
  /// <summary>
  /// The add-in that SolidWorks loads: one menu item that exports the active document.
  /// </summary>
  [Guid("6C2E0B5A-3F4D-4E8B-9A71-2D5C8E1F0B34")]
  [ComVisible(true)]
  public class SwAddin : ISwAddin
  {
    #region Fields

    /// <summary>
    /// The menu item, as "item@menu".
    /// </summary>
    public const string ExportMenuItem = "Export to BIM Review@Tools";

    /// <summary>
    /// The method SolidWorks calls, by name, when the menu item is clicked.
    /// </summary>
    private const string ExportCallback = "ExportActiveDocument";

    /// <summary>
    /// The key SolidWorks reads its add-ins from; this add-in's Guid is a subkey.
    /// </summary>
    private const string AddinsKey = @"SOFTWARE\SolidWorks\Addins\";

    /// <summary>
    /// The key that says which add-ins SolidWorks loads at start.
    /// </summary>
    private const string StartupKey = @"Software\SolidWorks\AddInsStartup\";

    /// <summary>
    /// The document types whose windows show the menu item.
    /// </summary>
    private static readonly swDocumentTypes_e[] _documentTypes = { swDocumentTypes_e.swDocPART, swDocumentTypes_e.swDocASSEMBLY };

    /// <summary>
    /// The running SolidWorks.
    /// </summary>
    private SldWorks _solidWorks;

    #endregion

    #region Methods

    /// <summary>
    /// Called by SolidWorks when it loads the add-in: keeps the application and adds the menu item.
    /// </summary>
    public bool ConnectToSW(object ThisSW, int Cookie)
    {
      _solidWorks = (SldWorks)ThisSW;
      _solidWorks.SetAddinCallbackInfo(0, this, Cookie);
      foreach (swDocumentTypes_e documentType in _documentTypes)
      {
        _solidWorks.AddMenuItem2((int)documentType, Cookie, ExportMenuItem, -1, ExportCallback, string.Empty, "Exports the document to a BIM Review file");
      }
      return true;
    }

    /// <summary>
    /// Called by SolidWorks when it unloads the add-in: removes the menu item.
    /// </summary>
    public bool DisconnectFromSW()
    {
      foreach (swDocumentTypes_e documentType in _documentTypes)
      {
        _solidWorks.RemoveMenu((int)documentType, ExportMenuItem, ExportCallback);
      }
      _solidWorks = null;
      return true;
    }

    /// <summary>
    /// The menu item's callback: exports the active document.
    /// </summary>
    public void ExportActiveDocument()
    {
      new ModelExporter().Export((IModelDoc2)_solidWorks.ActiveDoc);
    }

    /// <summary>
    /// Run when the DLL is registered for COM: tells SolidWorks of the add-in and loads it at start.
    /// </summary>
    [ComRegisterFunction]
    public static void RegisterFunction(Type t)
    {
      using (RegistryKey addinKey = Registry.LocalMachine.CreateSubKey(AddinsKey + t.GUID.ToString("B")))
      {
        addinKey.SetValue(null, 0);
        addinKey.SetValue("Description", "Exports parts and assemblies to BIM Review documents");
        addinKey.SetValue("Title", "LorviVia BIM Review");
      }
      using (RegistryKey startupKey = Registry.CurrentUser.CreateSubKey(StartupKey + t.GUID.ToString("B")))
      {
        startupKey.SetValue(null, 1, RegistryValueKind.DWord);
      }
    }

    /// <summary>
    /// Run when the DLL is unregistered: removes what RegisterFunction wrote.
    /// </summary>
    [ComUnregisterFunction]
    public static void UnregisterFunction(Type t)
    {
      Registry.LocalMachine.DeleteSubKey(AddinsKey + t.GUID.ToString("B"), false);
      Registry.CurrentUser.DeleteSubKey(StartupKey + t.GUID.ToString("B"), false);
    }

    #endregion
  }
}
