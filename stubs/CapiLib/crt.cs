// Stands in for the Visual C++ 2008 C runtime's parts that a C++/CLI assembly carries in itself
// (msvcm90's <CrtImplementationDetails>; <CppImplementationDetails>' static arrays; the RTTI and
// exception records, type_info and the per-AppDomain exit list) and that
// CapiImports names: the types with their 64-bit sizes and the runtime members CapiImports calls.

using System;
using System.Runtime.InteropServices;

namespace CppImplementationDetails
{
	internal struct o { }
	internal struct ab { }
	internal struct du { }
}

namespace CrtImplementationDetails
{
	internal struct Progress
	{
		internal enum State { NotStarted, Started, Finished }
	}

	/// <summary>gcroot&lt;String^&gt; holding the load-failure message.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct LanguageSupport { }

	internal struct ActivationContext
	{
		internal Int64 handle;
		internal UInt64 cookie;
	}

	internal class ThisModule { }
}

[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct PMD { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct _s__RTTICompleteObjectLocator2 { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _s__RTTIClassHierarchyDescriptor { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct _s__RTTIBaseClassDescriptor2 { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct _s__CatchableType { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _s__ThrowInfo { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct FrameInfo { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _EXCEPTION_POINTERS { }
[StructLayout(LayoutKind.Sequential, Size = 56)] internal struct tagACTCTXW { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HINSTANCE__ { }
internal struct _tiddata { }

internal unsafe struct type_info
{
	internal void* _vftable;
	internal void* _M_data;
	internal fixed SByte _M_d_name[8];
}

internal unsafe struct __type_info_node
{
	internal void* _MemPtr;
	internal __type_info_node* _Next;
}

namespace Talterio.CapiLib
{
	internal partial class CapiImports
	{
		internal static Object GetLockObject()
		{
			ValueType handle = GetStoredValue();
			return handle == null ? null : ((GCHandle)handle).Target;
		}

		internal static unsafe void StoreLockObject(Object value)
		{
			lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
		}

		internal static unsafe void DestroyLockObject()
		{
			ValueType handle = GetStoredValue();
			if (handle != null)
			{
				((GCHandle)handle).Free();
				lockHandle = null;
			}
		}

		/// <summary>
		/// Appends to the encoded exit list that _initatexit_app_domain set up, doubling it when full.
		/// </summary>
		internal static unsafe Int32 _atexit_m_appdomain(delegate*<void> _Function)
		{
			EnterLock();
			try
			{
				delegate*<void>* begin = (delegate*<void>*)_decode_pointer(__onexitbegin_app_domain);
				delegate*<void>* end = (delegate*<void>*)_decode_pointer(__onexitend_app_domain);
				UInt64 count = (UInt64)(end - begin);
				if (count == __exit_list_size_app_domain)
				{
					__exit_list_size_app_domain = count * 2ul;
					begin = (delegate*<void>*)Marshal.ReAllocHGlobal((IntPtr)begin, (IntPtr)(Int64)(count * 16ul)).ToPointer();
					end = begin + count;
				}
				*end = _Function;
				__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(begin);
				__onexitend_app_domain = (delegate*<void>*)_encode_pointer(end + 1);
				return 0;
			}
			finally
			{
				ExitLock();
			}
		}

		/// <summary>
		/// Runs the registered exit functions, last registered first, then frees the list and drops
		/// the lock reference _initatexit_app_domain took.
		/// </summary>
		internal static unsafe void _app_exit_callback()
		{
			if (__exit_list_size_app_domain == 0ul)
			{
				return;
			}
			delegate*<void>* begin = (delegate*<void>*)_decode_pointer(__onexitbegin_app_domain);
			delegate*<void>* end = (delegate*<void>*)_decode_pointer(__onexitend_app_domain);
			while (--end >= begin)
			{
				(*end)();
			}
			Marshal.FreeHGlobal((IntPtr)begin);
			__exit_list_size_app_domain = 0ul;
			DecrementLockReference();
		}

		internal static unsafe void __clean_type_info_names()
		{
			__type_info_node* node = __type_info_root_node._Next;
			__type_info_root_node._Next = null;
			while (node != null)
			{
				__type_info_node* next = node->_Next;
				free(node->_MemPtr);
				free(node);
				node = next;
			}
		}

		/// <summary>
		/// The undecorated name is made once, kept in _M_data and listed for __clean_type_info_names.
		/// </summary>
		internal static unsafe SByte* GetTypeInfoNameInternal(type_info* p, __type_info_node* __ptype_info_node)
		{
			if (p->_M_data == null)
			{
				// 0x2800 is UNDNAME_32_BIT_DECODE | UNDNAME_TYPE_ONLY; the name skips its leading '.'.
				SByte* name = (SByte*)__unDNameHelper(null, p->_M_d_name + 1, 0, 0x2800);
				if (name == null)
				{
					return null;
				}
				__type_info_node* node = (__type_info_node*)malloc((UInt64)sizeof(__type_info_node));
				node->_MemPtr = name;
				node->_Next = __ptype_info_node->_Next;
				__ptype_info_node->_Next = node;
				p->_M_data = name;
			}
			return (SByte*)p->_M_data;
		}

		/// <summary>
		/// The per-AppDomain part of the module start: the exit list, the flags the exit path reads,
		/// then the unload registration.
		/// </summary>
		internal static unsafe void InitializeModule(CrtImplementationDetails.LanguageSupport* p)
		{
			_initatexit_app_domain();
			initializedFlag = true;
			exitHandlersEnabled = 1;
			RegisterUnloadHandler(p);
		}

		internal static unsafe void DeactivateContext(CrtImplementationDetails.ActivationContext* p)
		{
			DeactivateActCtx(0u, p->cookie);
		}

		internal static unsafe void* @new(UInt64 cb)
		{
			void* p = malloc(cb);
			if (p == null)
			{
				throw new OutOfMemoryException();
			}
			return p;
		}
	}
}
