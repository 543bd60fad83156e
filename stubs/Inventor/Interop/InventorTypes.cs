// Plain stand-in for Inventor's interop, which no registry serves: the Inventor types the add-in
// uses and does not hold, with only the members it calls. Like Inventor's own interop types, they
// are compiled into the add-in (see its build file); their Guids are the stand-in's own.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Inventor
{
	/// <summary>Stand-in for the mark of an embedded interop type. With the framework's own mark the
	/// compiler hides the types from every other assembly, and the stand-in host could not implement
	/// them; this mark, found first inside namespace Inventor, leaves them ordinary public types.</summary>
	[AttributeUsage(AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate)]
	public sealed class TypeIdentifierAttribute : Attribute
	{
		public TypeIdentifierAttribute()
		{
		}

		public TypeIdentifierAttribute(string scope, string identifier)
		{
		}
	}

	/// <summary>Kinds of Inventor object.</summary>
	[TypeIdentifier("D98A091D-3A0F-4C3E-B36E-61F62068D488", "Inventor.ObjectTypeEnum")]
	public enum ObjectTypeEnum
	{
		kApplicationObject = 1,
		kApplicationAddInSiteObject,
		kAssemblyDocumentObject
	}

	/// <summary>Creates transient geometry objects.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E01")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface TransientGeometry
	{
	}

	/// <summary>A transient point in model space.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E02")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Point
	{
	}

	/// <summary>A transient vector of length one.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E03")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface UnitVector
	{
	}

	/// <summary>Name and value pairs passed to a command.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E04")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface NameValueMap
	{
	}

	/// <summary>The parameters of a model.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E05")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Parameters
	{
	}

	/// <summary>Any Inventor document.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E06")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface _Document
	{
		/// <summary>The name shown for the document.</summary>
		string DisplayName { get; }
	}

	/// <summary>The components placed in an assembly.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E07")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface ComponentOccurrences : IEnumerable
	{
	}

	/// <summary>A component placed in an assembly.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E08")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface ComponentOccurrence
	{
		string Name { get; }
	}

	/// <summary>The property sets of a document.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E09")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface PropertySets : IEnumerable
	{
	}

	/// <summary>A set of named properties.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E0A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface PropertySet : IEnumerable
	{
	}

	/// <summary>A named value of a document.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E0B")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface Property
	{
		string Name { get; }

		object Value { get; }
	}

	/// <summary>Manages commands: their definitions and categories.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E0C")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface CommandManager
	{
		ControlDefinitions ControlDefinitions { get; }

		CommandCategories CommandCategories { get; }
	}

	/// <summary>The definitions of all commands.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E0D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface ControlDefinitions
	{
		/// <summary>Defines a button command; its icons are COM pictures.</summary>
		ButtonDefinition AddButtonDefinition(string DisplayName, string InternalName, string ClientId, string DescriptionText, string ToolTipText, object StandardIcon, object LargeIcon, ButtonDisplayEnum ButtonDisplay);
	}

	/// <summary>A command shown as a button; OnExecute is raised when it is clicked.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E0E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface ButtonDefinition
	{
		event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;
	}

	/// <summary>A control on a command bar.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E0F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface CommandBarControl
	{
	}

	/// <summary>Manages the user interface: its command bars.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E10")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface UserInterfaceManager
	{
		CommandBars CommandBars { get; }
	}

	/// <summary>The command bars, by internal name.</summary>
	[ComImport]
	[Guid("0B6E3C51-7D0A-4E2B-8F3C-1A2B3C4D5E11")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface CommandBars
	{
		CommandBar this[object Index] { get; }
	}
}
