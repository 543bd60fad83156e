using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
namespace Inventor
{
	/// <param name="Context">Represent collection of name value pairs that are currently defined through the
	/// Client-InventorInteract (C2I) interface.If this is a browser button, this will contain the BrowserNodeDefinition as a NameValue pair where the name is "BrowserNodeDefinition". For tear offs
	/// on a BrowserNodeDefinitions, this Object will contain the BrowserNodeDefinition as a NameValue pair
	/// where the name is "BrowserNodeDefinition" and the CurrentSelectSet which is the nodes that were selected
	/// when the right-click menu was brought up. The collect of name value pairs will depend on which interface
	/// is querrying. For example, if the C2I interface is queryring, the collection of name value pairs are
	/// defined through that interface.</param>
	[TypeIdentifier("D98A091D-3A0F-4C3E-B36E-61F62068D488", "Inventor.ButtonDefinitionSink_OnExecuteEventHandler")]
	public delegate void ButtonDefinitionSink_OnExecuteEventHandler([In][MarshalAs(UnmanagedType.Interface)] NameValueMap Context);
	/// <summary>Defines how text is displayed on a command bar button.</summary>
	[Guid("CC58B815-103F-42FD-89A4-91DACFAD198D")]
	[TypeIdentifier("D98A091D-3A0F-4C3E-B36E-61F62068D488", "Inventor.ButtonDisplayEnum")]
	public enum ButtonDisplayEnum
	{
		/// <summary>
		/// The numbering starts at 43009, so 0 is not a valid value.
		/// </summary>
		kNoTextWithIcon = 43009,
		/// <summary>
		/// Implicit value 43010.
		/// </summary>
		kAlwaysDisplayText,
		/// <summary>
		/// Implicit value 43011.
		/// </summary>
		kDisplayTextInLearningMode
	}
}
