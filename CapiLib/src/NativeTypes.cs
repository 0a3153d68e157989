using System.Runtime.InteropServices;

// 関数オブジェクト(無名名前空間)
// FAutoRelease は HCRYPTPROV を、他は gcroot<List<CspParameters^>^> を 8 byte で保持する
namespace Talterio.CapiLib.Functors
{
	/// <summary>
	/// Opaque 8-byte slots. C# only reserves the storage and passes its address to the CapiImports
	/// helpers, which build, use and destroy the content.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FAutoRelease { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FEnumProvFunc { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FEnumContFunc { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FEnumContOnlyKeyExitFunc { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct FFindKeyContFunc { }
}

namespace Talterio.CapiLib
{
	// malloc した領域の所有者 (ByteBufferOwner: BYTE*, StringOwner: char*, CharBufferOwner: WCHAR*)
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ByteBufferOwner { }
	/// <summary>
	/// The size must stay 8 so that the whole slot can be cleared as one Int64.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StringOwner { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CharBufferOwner { }
}
