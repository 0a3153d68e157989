// Stands in for the Visual C++ 2008 Standard C++ Library (<exception>, <list>, <string>, <memory>,
// the checked-iterator tags) as compiled into CapiLib: the std types CapiImports names, with their
// 64-bit layouts where CapiImports or the members below reach inside, and the template members CapiImports
// calls (string tidy/assign, list node and iterator operations, allocations).

using System;
using System.Runtime.InteropServices;

namespace std
{
	internal unsafe struct exception
	{
		internal void* _vftable;
		internal SByte* _m_what;
		internal Int32 _m_doFree;
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct bad_alloc { }
	internal struct random_access_iterator_tag { }
	internal struct _Scalar_ptr_iterator_tag { }
	internal struct _Unchanged_checked_iterator_base_type_tag { }
	internal struct _Range_checked_iterator_tag { }
	internal struct _Secure_char_traits_tag { }
	internal struct dc { }

	/// <summary>_Container_base_aux, _Iterator_base_aux and _Aux_cont: one pointer each.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Container_base_aux { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Iterator_base_aux { }
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Aux_cont { }

	/// <summary>list&lt;StringOwner&gt; with its const_iterator and iterator.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	internal struct list
	{
		internal unsafe struct const_iterator
		{
			internal _Iterator_base_aux _Myaux;
			internal _List_nod._Node* _Ptr;
		}

		[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct iterator { }
	}

	/// <summary>The same list seen as list (bt), _List_val, _List_nod and its aux-owning base _Container_base_aux_alloc_real.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct bt { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _List_val { }

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct _List_nod
	{
		internal unsafe struct _Node
		{
			internal _Node* _Next;
			internal _Node* _Prev;
			internal Talterio.CapiLib.StringOwner _Myval;
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _Container_base_aux_alloc_real { }

	/// <summary>Allocators of list nodes, aux containers and node pointers.</summary>
	internal struct NodeAllocator { }
	internal struct AuxContainerAllocator { }
	internal struct NodePointerAllocator { }

	/// <summary>Checked iterators over the aux-tracked containers.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct AuxIterator { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct AuxIteratorBase { }
	[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct AuxConstIterator { }

	/// <summary>_String_val&lt;char&gt; and basic_string&lt;char&gt;: allocator, 16-byte buffer or pointer, size, capacity.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _String_val { }

	[StructLayout(LayoutKind.Explicit, Size = 40)]
	internal unsafe struct basic_string
	{
		[FieldOffset(8)] internal fixed SByte _Buf[16];
		[FieldOffset(8)] internal SByte* _Ptr;
		[FieldOffset(24)] internal UInt64 _Mysize;
		[FieldOffset(32)] internal UInt64 _Myres;
	}

	namespace tr1
	{
		[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct bad_weak_ptr { }
		[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct bad_function_call { }
		[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _Ref_count_base { }
	}
}

namespace Talterio.CapiLib
{
	internal partial class CapiImports
	{
		internal const UInt64 StringNpos = UInt64.MaxValue;

		internal static unsafe SByte* GetStringBuffer(std.basic_string* p)
		{
			return 16ul <= p->_Myres ? p->_Ptr : p->_Buf;
		}

		/// <summary>
		/// Back to the inline buffer; with _Built a heap buffer's first _Newsize chars are kept and it is freed.
		/// </summary>
		internal static unsafe void TidyString(std.basic_string* p, Boolean _Built, UInt64 _Newsize)
		{
			if (_Built && 16ul <= p->_Myres)
			{
				SByte* ptr = p->_Ptr;
				if (0ul < _Newsize)
				{
					CopyChars(p->_Buf, 16ul, ptr, _Newsize);
				}
				DeallocateChars((CharAllocator*)p, ptr, p->_Myres + 1ul);
			}
			p->_Myres = 15ul;
			p->_Mysize = _Newsize;
			p->_Buf[_Newsize] = 0;
		}

		internal static unsafe std.basic_string* AssignString(std.basic_string* p, SByte* _Ptr, UInt64 _Count)
		{
			if (p->_Myres < _Count)
			{
				TidyString(p, true, 0ul);
				p->_Ptr = AllocateChars((CharAllocator*)p, _Count + 1ul);
				p->_Myres = _Count;
			}
			SByte* buffer = GetStringBuffer(p);
			if (0ul < _Count)
			{
				MoveChars(buffer, p->_Myres + 1ul, _Ptr, _Count);
			}
			p->_Mysize = _Count;
			buffer[_Count] = 0;
			return p;
		}

		internal static unsafe std.basic_string* AssignString(std.basic_string* p, std.basic_string* _Right, UInt64 _Roff, UInt64 _Count)
		{
			UInt64 available = _Right->_Mysize - _Roff;
			return AssignString(p, GetStringBuffer(_Right) + _Roff, _Count < available ? _Count : available);
		}

		internal static unsafe SByte* AllocateCharArray(UInt64 _Count, SByte* __unnamed001)
		{
			return (SByte*)@new(_Count);
		}

		internal static unsafe std._List_nod._Node* AllocateNodeArray(UInt64 _Count, std._List_nod._Node* __unnamed001)
		{
			return (std._List_nod._Node*)@new(_Count * (UInt64)sizeof(std._List_nod._Node));
		}

		internal static unsafe std._Aux_cont* AllocateAuxContainerArray(UInt64 _Count, std._Aux_cont* __unnamed001)
		{
			return (std._Aux_cont*)@new(_Count * (UInt64)sizeof(std._Aux_cont));
		}

		/// <summary>
		/// The list's base owns one aux container through its first slot and frees it here.
		/// </summary>
		internal static unsafe void DestroyListAllocator(std._Container_base_aux_alloc_real* p)
		{
			DeallocateAuxContainer((std.AuxContainerAllocator*)p, (std._Aux_cont*)(*((Int64*)p)), 1ul);
		}

		internal static unsafe void DestructNodeMembers(std._List_nod._Node* p)
		{
			DestroyOwnedString(&p->_Myval);
		}

		internal static unsafe StringOwner* DereferenceConstIterator(std.list.const_iterator* p)
		{
			return &p->_Ptr->_Myval;
		}

		internal static unsafe std.list.const_iterator* IncrementConstIterator(std.list.const_iterator* p)
		{
			p->_Ptr = p->_Ptr->_Next;
			return p;
		}

		internal static unsafe std.list.const_iterator* ConstructConstIterator(std.list.const_iterator* p, std._List_nod._Node* _Pnode, std.list* _Plist)
		{
			ConstructIteratorBase(&p->_Myaux);
			AdoptContainer(&p->_Myaux, (std._Container_base_aux*)_Plist);
			p->_Ptr = _Pnode;
			return p;
		}

		/// <summary>
		/// The element is an owner, so copying it into the list moves the pointer out of _Val.
		/// </summary>
		internal static unsafe void ConstructElementInPlace(StringOwner* _Ptr, StringOwner* _Val)
		{
			StringOwner* ptr = (StringOwner*)@new(8ul, _Ptr);
			if (ptr != null)
			{
				*((Int64*)ptr) = *((Int64*)_Val);
				*((Int64*)_Val) = 0;
			}
		}

		internal static unsafe void DestroyException(std.exception* p)
		{
			if (p->_m_doFree != 0)
			{
				free(p->_m_what);
			}
		}
	}
}
