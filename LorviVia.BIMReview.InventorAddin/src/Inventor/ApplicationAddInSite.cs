using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
namespace Inventor
{
	/// <summary>Passed to the add-in on activation; gives the add-in access to the Inventor application.</summary>
	[ComImport]
	[Guid("E3571299-DB40-11D2-B783-0060B0F159EF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[DefaultMember("Type")]
	[TypeIdentifier]
	public interface ApplicationAddInSite
	{
		/// <summary>Defines the type of this Inventor object.</summary>
		[DispId(0)]
		ObjectTypeEnum Type
		{
			// DispId 0 is the default member, as [DefaultMember("Type")] on the interface states.
			[DispId(0)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>Provides access to the Inventor application.</summary>
		[DispId(50336769)]
		Application Application
		{
			// The application object that the add-in uses for all further access to Inventor.
			[DispId(50336769)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
