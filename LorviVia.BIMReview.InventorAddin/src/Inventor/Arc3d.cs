using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Inventor;
namespace Inventor
{
	/// <summary>Transient arc in model space, defined by center, normal and radius.</summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("744FFECE-189A-4ACC-8BCF-8F959D5E4EAE")]
	[TypeIdentifier]
	public interface Arc3d
	{
		/// <summary>Provides access to the center point of the arc.</summary>
		[DispId(67130115)]
		Point Center
		{
			// Center, Normal and Radius are read-write, so setting them changes this transient arc
			// in place.
			[DispId(67130115)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			// Takes a Point COM interface, not a managed struct.
			[DispId(67130115)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		/// <summary>Provides access to the normal vector of the plane the arc lies on.</summary>
		[DispId(67130116)]
		UnitVector Normal
		{
			[DispId(67130116)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(67130116)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		/// <summary>Provides access to the radius of the arc.</summary>
		[DispId(67130118)]
		double Radius
		{
			// Radius is a plain double with no marshaling attribute, unlike the interface-typed
			// properties.
			[DispId(67130118)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			get;
			[DispId(67130118)]
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			set;
		}
	}
}
