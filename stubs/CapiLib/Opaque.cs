// Stands in for the value types the C++/CLI compiler emits for objects it knows only by size: the
// 8-byte slots CapiImports reads as one Int64 (gcroot<T> handles and owning pointers, named by what
// they hold), the native allocators (empty, one byte), and the fixed-size static data blocks (string
// and RTTI tables, named here by their size) that CapiImports declares but never reads.

using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ExtensionOwner { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PublicKeyInfoOwner { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ParameterListHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ParametersHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ValueTypeHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct StringHandle { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct ElementAllocator { }
[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct CharAllocator { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct OpaqueIntBlock12 { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct OpaqueIntBlock20A { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct OpaqueIntBlock20B { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct OpaqueIntBlock28A { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct OpaqueIntBlock28B { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct OpaqueBlock32 { }
[StructLayout(LayoutKind.Sequential, Size = 35)] internal struct OpaqueBlock35 { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct OpaqueBlock36 { }
[StructLayout(LayoutKind.Sequential, Size = 37)] internal struct OpaqueBlock37 { }
[StructLayout(LayoutKind.Sequential, Size = 38)] internal struct OpaqueBlock38 { }
[StructLayout(LayoutKind.Sequential, Size = 39)] internal struct OpaqueBlock39 { }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct OpaqueBlock40 { }
[StructLayout(LayoutKind.Sequential, Size = 41)] internal struct OpaqueBlock41 { }
[StructLayout(LayoutKind.Sequential, Size = 42)] internal struct OpaqueBlock42 { }
[StructLayout(LayoutKind.Sequential, Size = 43)] internal struct OpaqueBlock43 { }
[StructLayout(LayoutKind.Sequential, Size = 44)] internal struct OpaqueBlock44 { }
[StructLayout(LayoutKind.Sequential, Size = 46)] internal struct OpaqueBlock46 { }
[StructLayout(LayoutKind.Sequential, Size = 48)] internal struct OpaqueBlock48 { }
