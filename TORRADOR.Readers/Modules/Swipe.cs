/*
 * Declares the swipe data structures as value types with sequential layout and Pack = 1. When
 * marshalled, their fields sit in declaration order with no alignment padding between them. Any
 * field added must match the native layout byte for byte, since nothing here adjusts offsets.
 */
using System.Runtime.InteropServices;

namespace TORRADOR.Readers.Modules.Swipe
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SwipeSettings
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MsrData
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SwipeBarcodePDF417Data
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SwipeBarcodeCode128Data
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SwipeBarcodeCode39Data
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct AtbData
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RTEQAData
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RTESwipeData
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MuseSwipeData
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CuteSwipeData
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MagtekMsrSwipeData
	{
	}
}
