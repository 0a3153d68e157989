/*
 * Declares native entry points into the C runtime, the Windows activation-context functions and
 * CryptoAPI, and pairs them with helpers that treat raw memory blocks as small objects whose first
 * 8 bytes hold a pointer, a GCHandle or a native handle, always read and written as Int64. For
 * module load, ConstructLanguageSupport creates a message handle first; InitializeLanguageSupport
 * then stores a message and initializes the module, and on failure it runs the exit callbacks
 * before throwing with that message. RegisterUnloadHandler hooks OnProcessExit, so an unload runs
 * the exit callback once, and only after it has been enabled. A lazily created, reference-counted
 * lock object and an encoded 32-entry per-AppDomain exit list share static state that
 * _initatexit_app_domain sets up. The owner helpers follow get, release, reset and destroy rules
 * and free with C free, while CryptoAPI enumeration callbacks append CspParameters to a List
 * reached through a GCHandle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Threading;

namespace Talterio.CapiLib;

internal partial class CapiImports
{
	/// <summary>
	/// The attribute pins each static value-type field at one address for the life of the
	/// AppDomain, so native code and the pointer casts below can keep its address across garbage
	/// collections. positiveInfinity is written by InitPositiveInfinity and copied into
	/// infinityValue by InitInfinityValue, so those two must run in that order or infinityValue
	/// ends up as 0.0.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static double positiveInfinity;
	/// <summary>
	/// Each vc_attributes field, here and below, receives one fixed enum member from the Init
	/// method whose name and numeric suffix match it. The suffixes 0 to 10 form eleven sets of
	/// seven, and until its Init method runs, a field holds the enum's default.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType writeAccessValue0;
	/// <summary>
	/// InitInitializationProgress0 resets this field to the State type's default value. The fields
	/// with suffixes 1 to 3 have matching Init methods that do the same.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static CrtImplementationDetails.Progress.State initializationProgress0;
	[FixedAddressValueTypeAttribute]
	internal static double infinityValue;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType noAccessValue0;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readWriteAccessValue0;
	/// <summary>
	/// InitInitializedFlag writes false here.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static bool initializedFlag;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe yesValue0;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe maybeValue0;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readAccessValue0;
	[FixedAddressValueTypeAttribute]
	internal static CrtImplementationDetails.Progress.State initializationProgress3;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe noValue0;
	[FixedAddressValueTypeAttribute]
	internal static CrtImplementationDetails.Progress.State initializationProgress1;
	/// <summary>
	/// This starts at 0, as InitExitCallbackStarted sets it. The first OnProcessExit that passes
	/// the enable check swaps in 1 with Interlocked.Exchange, and later calls then see 1 and skip
	/// the callback.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static Int32 exitCallbackStarted;
	/// <summary>
	/// OnProcessExit reads this gate. While it holds 0, which is what InitExitHandlersEnabled
	/// writes, unload events run no exit callback; only a non-zero value lets them through.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static Int32 exitHandlersEnabled;
	[FixedAddressValueTypeAttribute]
	internal static CrtImplementationDetails.Progress.State initializationProgress2;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType writeAccessValue1;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType noAccessValue1;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readWriteAccessValue1;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe yesValue1;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe maybeValue1;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readAccessValue1;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe noValue1;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType writeAccessValue2;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType noAccessValue2;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readWriteAccessValue2;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe yesValue2;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe maybeValue2;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readAccessValue2;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe noValue2;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType writeAccessValue3;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType noAccessValue3;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readWriteAccessValue3;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe yesValue3;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe maybeValue3;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readAccessValue3;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe noValue3;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType writeAccessValue4;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType noAccessValue4;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readWriteAccessValue4;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe yesValue4;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe maybeValue4;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readAccessValue4;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe noValue4;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock12 opaqueIntBlock12Value0;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator0;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.o auxObjectValue;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType writeAccessValue5;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor0;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType noAccessValue5;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readWriteAccessValue5;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe yesValue5;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe maybeValue5;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readAccessValue5;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe noValue5;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock32 opaqueBlock32Value;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor0;
	[FixedAddressValueTypeAttribute]
	internal static __type_info_node __type_info_root_node;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType writeAccessValue6;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType noAccessValue6;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readWriteAccessValue6;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe yesValue6;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe maybeValue6;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readAccessValue6;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe noValue6;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock36 opaqueBlock36Value0;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue0;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock20A opaqueIntBlock20AValue;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue1;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator1;
	/// <summary>
	/// _s__ThrowInfo records such as this one are the type that _CxxThrowException takes to
	/// describe a thrown native object. The fixed address keeps a pointer to the record valid.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static _s__ThrowInfo throwInfo0;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue2;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor1;
	[FixedAddressValueTypeAttribute]
	internal static uint unsignedValue;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType writeAccessValue7;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor1;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock36 opaqueBlock36Value1;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock20B opaqueIntBlock20BValue0;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor2;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor3;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor2;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType noAccessValue7;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readWriteAccessValue7;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe yesValue7;
	[FixedAddressValueTypeAttribute]
	internal static _s__CatchableType catchableType0;
	[FixedAddressValueTypeAttribute]
	internal static _s__CatchableType catchableType1;
	[FixedAddressValueTypeAttribute]
	internal static unsafe sbyte* namePointer0;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock40 opaqueBlock40Value0;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe maybeValue7;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readAccessValue7;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock20B opaqueIntBlock20BValue1;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe noValue7;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor3;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator2;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock12 opaqueIntBlock12Value1;
	[FixedAddressValueTypeAttribute]
	internal static std.bad_alloc badAllocValue;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator3;
	/// <summary>
	/// This is the exit list's capacity in entries, not bytes. _initatexit_app_domain sets it to 32
	/// alongside its 256-byte allocation.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static ulong __exit_list_size_app_domain;
	/// <summary>
	/// This holds the start of the exit list in the form produced by _encode_pointer. It must pass
	/// through _decode_pointer before it is dereferenced or compared with a raw address.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType writeAccessValue8;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType noAccessValue8;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readWriteAccessValue8;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe yesValue8;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe maybeValue8;
	/// <summary>
	/// This marks the end of the used part of the exit list and is also stored encoded. It equals
	/// __onexitbegin_app_domain while the list is empty, so the entry count is the decoded
	/// difference divided by the 8-byte slot size.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static unsafe delegate*<void>* __onexitend_app_domain;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readAccessValue8;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe noValue8;
	/// <summary>
	/// This counts the outstanding references to the lock object. EnsureInitialized adds one per
	/// call, ReleaseInitialization and DecrementLockReference each remove one, and the object is
	/// destroyed when a decrement lands on exactly 0.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static Int32 lockReferenceCount;
	/// <summary>
	/// This holds the raw GCHandle value of the lock object, or null when there is none.
	/// GetStoredValue rebuilds a GCHandle from it, and SetStoredValue and EnsureInitialized null it
	/// before handing a new object to StoreLockObject.
	/// </summary>
	[FixedAddressValueTypeAttribute]
	internal static unsafe void* lockHandle;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType writeAccessValue9;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType noAccessValue9;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readWriteAccessValue9;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe yesValue9;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe maybeValue9;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readAccessValue9;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe noValue9;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock39 opaqueBlock39Value0;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor4;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock28B opaqueIntBlock28BValue0;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor4;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator4;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue3;
	[FixedAddressValueTypeAttribute]
	internal static _s__CatchableType catchableType2;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock28A opaqueIntBlock28AValue0;
	[FixedAddressValueTypeAttribute]
	internal static _s__ThrowInfo throwInfo1;
	[FixedAddressValueTypeAttribute]
	internal static _s__CatchableType catchableType3;
	[FixedAddressValueTypeAttribute]
	internal static _s__CatchableType catchableType4;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock28A opaqueIntBlock28AValue1;
	[FixedAddressValueTypeAttribute]
	internal static _s__ThrowInfo throwInfo2;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock39 opaqueBlock39Value1;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor5;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock28B opaqueIntBlock28BValue1;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor5;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator5;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock38 opaqueBlock38Value0;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor6;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock20B opaqueIntBlock20BValue2;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor6;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator6;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue4;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue5;
	[FixedAddressValueTypeAttribute]
	internal static unsafe sbyte* namePointer1;
	[FixedAddressValueTypeAttribute]
	internal static uint pageSizeFlag;
	[FixedAddressValueTypeAttribute]
	internal static unsafe sbyte* namePointer2;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor7;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock28B opaqueIntBlock28BValue2;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock28A opaqueIntBlock28AValue2;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock20B opaqueIntBlock20BValue3;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator7;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock37 opaqueBlock37Value;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock35 opaqueBlock35Value;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor8;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor7;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue6;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock28B opaqueIntBlock28BValue3;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor9;
	[FixedAddressValueTypeAttribute]
	internal static Int32 counterValue;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock39 opaqueBlock39Value2;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor10;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator8;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator9;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock38 opaqueBlock38Value1;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor8;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType writeAccessValue10;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock20B opaqueIntBlock20BValue4;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock48 opaqueBlock48Value;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock44 opaqueBlock44Value;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock20B opaqueIntBlock20BValue5;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor9;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock28B opaqueIntBlock28BValue4;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor10;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue7;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue8;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor11;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor11;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor12;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor13;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator10;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor14;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor15;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator11;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator12;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock28B opaqueIntBlock28BValue5;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator13;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor12;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue9;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType noAccessValue10;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readWriteAccessValue10;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe yesValue10;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor13;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor16;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue10;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock46 opaqueBlock46Value;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock40 opaqueBlock40Value1;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue11;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator14;
	[FixedAddressValueTypeAttribute]
	internal static unsafe sbyte* namePointer3;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock42 opaqueBlock42Value;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor14;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe maybeValue10;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator15;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue12;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock12 opaqueIntBlock12Value2;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.du auxRecordValue;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator16;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock28B opaqueIntBlock28BValue6;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor15;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.AccessType readAccessValue10;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor16;
	[FixedAddressValueTypeAttribute]
	internal static _s__CatchableType catchableType5;
	[FixedAddressValueTypeAttribute]
	internal static Int32 defaultExitListCapacity;
	[FixedAddressValueTypeAttribute]
	internal static vc_attributes.YesNoMaybe noValue10;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock20B opaqueIntBlock20BValue6;
	[FixedAddressValueTypeAttribute]
	internal static _s__ThrowInfo throwInfo3;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock28B opaqueIntBlock28BValue7;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator17;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue13;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor17;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor17;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock41 opaqueBlock41Value;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIBaseClassDescriptor2 baseClassDescriptor18;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock43 opaqueBlock43Value0;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue14;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueBlock43 opaqueBlock43Value1;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue15;
	[FixedAddressValueTypeAttribute]
	internal static OpaqueIntBlock20B opaqueIntBlock20BValue7;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTIClassHierarchyDescriptor classHierarchyDescriptor18;
	[FixedAddressValueTypeAttribute]
	internal static CppImplementationDetails.ab auxBlockValue16;
	[FixedAddressValueTypeAttribute]
	internal static _s__RTTICompleteObjectLocator2 completeObjectLocator18;

	/// <summary>
	/// This releases the C runtime lock identified by the integer _File, and each call must follow
	/// a matching _lock with the same number. The reliability contract declares that the call
	/// succeeds without corrupting state, which lets it run inside constrained execution regions.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[ReliabilityContractAttribute(Consistency.WillNotCorruptState, Cer.Success)]
	[DllImport("MSVCR90.dll", EntryPoint="_unlock", CallingConvention=CallingConvention.Cdecl)]
	public extern static void _unlock(Int32 _File);

	/// <summary>
	/// This acquires the C runtime lock numbered _File, blocking until it is free. Pair each call
	/// with _unlock using the same number.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[ReliabilityContractAttribute(Consistency.WillNotCorruptState, Cer.Success)]
	[DllImport("MSVCR90.dll", EntryPoint="_lock", CallingConvention=CallingConvention.Cdecl)]
	public extern static void _lock(Int32 _File);

	/// <summary>
	/// This releases an activation-context handle obtained from CreateActCtxW.
	/// ReleaseActivationContext calls it only after deactivating the context, and never for a block
	/// holding the -1 marker.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("KERNEL32.dll", EntryPoint="ReleaseActCtx", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void ReleaseActCtx(void* hActCtx);

	/// <summary>
	/// This undoes an ActivateActCtx call, and ulCookie must be the value that call wrote. A zero
	/// result means failure; because SetLastError is true, the reason can be read with
	/// Marshal.GetLastWin32Error.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("KERNEL32.dll", EntryPoint="DeactivateActCtx", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static Int32 DeactivateActCtx(UInt32 dwFlags, UInt64 ulCookie);

	/// <summary>
	/// This returns the processor time used by the process, in C runtime clock ticks, as a 32-bit
	/// value.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="clock", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static Int32 clock();

	/// <summary>
	/// This activates hActCtx on the calling thread and writes a cookie through lpCookie.
	/// DeactivateActCtx needs that cookie later.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("KERNEL32.dll", EntryPoint="ActivateActCtx", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 ActivateActCtx(void* hActCtx, UInt64* lpCookie);

	/// <summary>
	/// This builds an activation context from the tagACTCTXW description and returns its handle. On
	/// failure the Win32 function returns INVALID_HANDLE_VALUE, the all-ones value that
	/// ReleaseActivationContext tests for as -1.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("KERNEL32.dll", EntryPoint="CreateActCtxW", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void* CreateActCtxW(tagACTCTXW* pActCtx);

	/// <summary>
	/// This returns the handle of an already loaded module by name. A null lpModuleName yields the
	/// module of the process executable.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("KERNEL32.dll", EntryPoint="GetModuleHandleW", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe HINSTANCE__* GetModuleHandleW(Char* lpModuleName);

	/// <summary>
	/// Each entry point is chosen by its decorated C++ name, so the two ThrowModuleLoadException
	/// overloads bind to two different native functions. This one carries an inner exception; the
	/// next one carries only the message.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("msvcm90.dll", EntryPoint="?ThrowModuleLoadException@<CrtImplementationDetails>@@YAXPE$AAVString@System@@PE$AAVException@3@@Z", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static void ThrowModuleLoadException(String errorMessage, Exception innerException);

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("msvcm90.dll", EntryPoint="?ThrowModuleLoadException@<CrtImplementationDetails>@@YAXPE$AAVString@System@@@Z", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static void ThrowModuleLoadException(String errorMessage);

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("msvcm90.dll", EntryPoint="?DoDllLanguageSupportValidation@<CrtImplementationDetails>@@YAXXZ", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static void DoDllLanguageSupportValidation();

	/// <summary>
	/// CleanupAfterFailure calls this when the exit callbacks themselves fail. The load failure
	/// goes in the first argument, and the cleanup failure, or null, in the second.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("msvcm90.dll", EntryPoint="?ThrowNestedModuleLoadException@<CrtImplementationDetails>@@YAXPE$AAVException@System@@0@Z", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException);

	/// <summary>
	/// This registers handler to run when the module unloads. RegisterUnloadHandler passes
	/// OnProcessExit here.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("msvcm90.dll", EntryPoint="?RegisterModuleUninitializer@<CrtImplementationDetails>@@YAXPE$AAVEventHandler@System@@@Z", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static void RegisterModuleUninitializer(EventHandler handler);

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="__AdjustPointer", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void* __AdjustPointer(void* pThis, PMD* pmd);

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="?_inconsistency@@YAXXZ", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static void _inconsistency();

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_IsExceptionObjectToBeDestroyed", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 _IsExceptionObjectToBeDestroyed(void* pExceptionObject);

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="?terminate@@YAXXZ", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static void terminate();

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="?_ValidateRead@@YAHPEBXI@Z", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 _ValidateRead(void* data, UInt32 size);

	/// <summary>
	/// This returns the C runtime's per-thread data block for the calling thread.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_getptd", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe _tiddata* _getptd();

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_CreateFrameInfo", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe FrameInfo* _CreateFrameInfo(FrameInfo* pFrameInfo, void* pExceptionObject);

	/// <summary>
	/// This compares two null-terminated byte strings and returns a negative, zero or positive
	/// value. Both pointers must be non-null.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="strcmp", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 strcmp(SByte* string1, SByte* string2);

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="?_ValidateWrite@@YAHPEAXI@Z", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 _ValidateWrite(void* data, UInt32 size);

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_FindAndUnlinkFrame", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void _FindAndUnlinkFrame(FrameInfo* pFrameInfo);

	/// <summary>
	/// This copies count bytes and, unlike a plain copy, gives the right result when the source and
	/// destination overlap.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="memmove", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void* memmove(void* dest, void* src, UInt64 count);

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="__FrameUnwindFilter", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 __FrameUnwindFilter(_EXCEPTION_POINTERS* pExPtrs);

	/// <summary>
	/// This releases memory obtained from malloc, and a null argument does nothing. That is why the
	/// owner types can free a slot that release has already nulled.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="free", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void free(void* memblock);

	/// <summary>
	/// This is the C++ global operator delete, bound by its decorated name. DeleteObject uses it,
	/// while delete in this class uses free, so each block must go back through the allocator
	/// family that produced it.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="??3@YAXPEAX@Z", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void OperatorDelete(void* memblock);

	/// <summary>
	/// This copies src, including its terminator, into dest. dest_size counts the bytes available
	/// and must leave room for the terminator, so copying "abc" needs a dest_size of at least 4. A
	/// zero result means success.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="strcpy_s", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 strcpy_s(SByte* dest, UInt64 dest_size, SByte* src);

	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="__unDNameHelper", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void* __unDNameHelper(SByte* outputString, SByte* name, Int32 maxStringLength, UInt16 disableFlags);

	/// <summary>
	/// This returns the number of bytes before the first null byte. GetLength relies on it.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="strlen", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe UInt64 strlen(SByte* str);

	/// <summary>
	/// This allocates size bytes from the C runtime heap and returns null on failure. Blocks from
	/// here are released with free.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="malloc", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void* malloc(UInt64 size);

	/// <summary>
	/// This reports a fatal invalid-parameter condition. Here it is reached through
	/// _invoke_watson_if_error.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_invoke_watson", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void _invoke_watson(Char* expression, Char* function, Char* file, UInt32 line, UInt64 reserved);

	/// <summary>
	/// This raises a native C++ exception whose object is pExceptionObject and whose type is
	/// described by the _s__ThrowInfo record. Static records such as throwInfo0 sit at fixed
	/// addresses, so such a pointer stays valid.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_CxxThrowException", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void _CxxThrowException(void* pExceptionObject, _s__ThrowInfo* pThrowInfo);

	/// <summary>
	/// This runs the installed C++ new-handler after an allocation of size bytes fails. A non-zero
	/// result means a handler ran and the allocation may be tried again.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_callnewh", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static Int32 _callnewh(UInt64 size);

	/// <summary>
	/// This encodes a pointer for storage. The exit-list bounds are kept in this form, and only
	/// _decode_pointer turns them back into usable addresses.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_encode_pointer", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void* _encode_pointer(void* ptr);

	/// <summary>
	/// This reverses _encode_pointer. Decoding a value that was never encoded yields an unrelated
	/// address.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_decode_pointer", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void* _decode_pointer(void* ptr);

	/// <summary>
	/// This returns null in encoded form. An encoded pointer equal to it decodes to null.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_encoded_null", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void* _encoded_null();

	/// <summary>
	/// This invokes the C runtime invalid-parameter handler without expression, function or file
	/// details.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_invalid_parameter_noinfo", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static void _invalid_parameter_noinfo();

	/// <summary>
	/// This works like memmove but is bounded. numberOfElements is the destination size in bytes,
	/// and a count larger than that fails with a non-zero code instead of writing past the end.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="memmove_s", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 memmove_s(void* dest, UInt64 numberOfElements, void* src, UInt64 count);

	/// <summary>
	/// This is a bounded copy for non-overlapping ranges. destSize caps the write, and a non-zero
	/// result signals failure.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="memcpy_s", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 memcpy_s(void* dest, UInt64 destSize, void* src, UInt64 count);

	/// <summary>
	/// This sets count bytes at dest to the low byte of c. FillBytes calls it with its own
	/// arguments reordered.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="memset", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe void* memset(void* dest, Int32 c, UInt64 count);

	/// <summary>
	/// This signs and encodes the structure in pvStructInfo with the key in hCryptProvOrNCryptKey.
	/// With pbEncoded null, the call only writes the needed size into pcbEncoded, so callers
	/// usually call twice: once for the size and once with a buffer of that size.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("CRYPT32.dll", EntryPoint="CryptSignAndEncodeCertificate", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 CryptSignAndEncodeCertificate(UInt64 hCryptProvOrNCryptKey, UInt32 dwKeySpec, UInt32 dwCertEncodingType, SByte* lpszStructType, void* pvStructInfo, _CRYPT_ALGORITHM_IDENTIFIER* pSignatureAlgorithm, void* pvHashAuxInfo, Byte* pbEncoded, UInt32* pcbEncoded);

	/// <summary>
	/// This releases a key handle from CryptGenKey or CryptGetUserKey. The provider context itself
	/// stays open.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("ADVAPI32.dll", EntryPoint="CryptDestroyKey", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static Int32 CryptDestroyKey(UInt64 hKey);

	/// <summary>
	/// This returns one installed provider per call for dwIndex 0, 1, 2 and so on, writing its type
	/// and name. pcbProvName counts bytes, so a name of n wide characters plus the terminator needs
	/// 2 × (n + 1) bytes. The call returns 0 once the index passes the last provider.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("ADVAPI32.dll", EntryPoint="CryptEnumProvidersW", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 CryptEnumProvidersW(UInt32 dwIndex, UInt32* pdwReserved, UInt32 dwFlags, UInt32* pdwProvType, Char* szProvName, UInt32* pcbProvName);

	/// <summary>
	/// This exports the public key of the given key spec as a _CERT_PUBLIC_KEY_INFO. Like
	/// CryptSignAndEncodeCertificate, it reports the required size through pcbInfo when pInfo is
	/// null.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("CRYPT32.dll", EntryPoint="CryptExportPublicKeyInfoEx", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 CryptExportPublicKeyInfoEx(UInt64 hCryptProvOrNCryptKey, UInt32 dwKeySpec, UInt32 dwCertEncodingType, SByte* pszPublicKeyObjId, UInt32 dwFlags, void* pvAuxInfo, _CERT_PUBLIC_KEY_INFO* pInfo, UInt32* pcbInfo);

	/// <summary>
	/// This writes the handle of the existing key pair for dwKeySpec into phUserKey. It returns 0,
	/// with a last error, when the container holds no such key.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("ADVAPI32.dll", EntryPoint="CryptGetUserKey", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 CryptGetUserKey(UInt64 hProv, UInt32 dwKeySpec, UInt64* phUserKey);

	/// <summary>
	/// This generates a key or key pair of algorithm Algid inside the provider and writes its
	/// handle to phKey. Release that handle with CryptDestroyKey.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("ADVAPI32.dll", EntryPoint="CryptGenKey", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 CryptGenKey(UInt64 hProv, UInt32 Algid, UInt32 dwFlags, UInt64* phKey);

	/// <summary>
	/// This reads provider parameter dwParam into pbData. As with the other CryptoAPI calls, a null
	/// pbData queries the length into pdwDataLen.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("ADVAPI32.dll", EntryPoint="CryptGetProvParam", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 CryptGetProvParam(UInt64 hProv, UInt32 dwParam, Byte* pbData, UInt32* pdwDataLen, UInt32 dwFlags);

	/// <summary>
	/// This opens, or depending on dwFlags creates, the key container szContainer in provider
	/// szProvider and writes the context handle to phProv. ReleaseCryptContext releases handles
	/// that ConstructAutoRelease has stored.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("ADVAPI32.dll", EntryPoint="CryptAcquireContextW", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static unsafe Int32 CryptAcquireContextW(UInt64* phProv, Char* szContainer, Char* szProvider, UInt32 dwProvType, UInt32 dwFlags);

	/// <summary>
	/// This closes a context from CryptAcquireContextW, and dwFlags must be 0. ReleaseCryptContext
	/// passes exactly that.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("ADVAPI32.dll", EntryPoint="CryptReleaseContext", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static Int32 CryptReleaseContext(UInt64 hProv, UInt32 dwFlags);

	/// <summary>
	/// The runtime calls this when a pure virtual function is invoked on an object with no
	/// override. It does not return normally.
	/// </summary>
	[SuppressUnmanagedCodeSecurityAttribute]
	[DllImport("MSVCR90.dll", EntryPoint="_purecall", CallingConvention=CallingConvention.Cdecl, SetLastError=true)]
	public extern static Int32 _purecall();

	/// <summary>
	/// Each Init method, here and in the later numbered sets, writes one constant into the field of
	/// the same name. Running it again simply writes the same value again.
	/// </summary>
	internal static void InitYesValue0()
	{
		yesValue0 = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNoValue0()
	{
		noValue0 = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybeValue0()
	{
		maybeValue0 = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccessValue0()
	{
		noAccessValue0 = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitReadAccessValue0()
	{
		readAccessValue0 = vc_attributes.AccessType.Read;
	}

	internal static void InitWriteAccessValue0()
	{
		writeAccessValue0 = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWriteAccessValue0()
	{
		readWriteAccessValue0 = vc_attributes.AccessType.ReadWrite;
	}

	/// <summary>
	/// This must run before InitInfinityValue, which copies this field.
	/// </summary>
	internal static void InitPositiveInfinity()
	{
		positiveInfinity = Double.PositiveInfinity;
	}

	/// <summary>
	/// This copies rather than recomputes, so the result depends on InitPositiveInfinity having
	/// run. Before that, it stores 0.0.
	/// </summary>
	internal static void InitInfinityValue()
	{
		infinityValue = positiveInfinity;
	}

	/// <summary>
	/// With 0 stored here, OnProcessExit skips the exit callback until the flag is set to a
	/// non-zero value.
	/// </summary>
	internal static void InitExitHandlersEnabled()
	{
		exitHandlersEnabled = 0;
	}

	/// <summary>
	/// Writing 0 re-arms the once-only guard, so the next enabled OnProcessExit runs the callback
	/// again.
	/// </summary>
	internal static void InitExitCallbackStarted()
	{
		exitCallbackStarted = 0;
	}

	internal static void InitInitializedFlag()
	{
		initializedFlag = false;
	}

	/// <summary>
	/// This resets the stored progress to the State type's default value. The Init methods for
	/// suffixes 1 to 3 do the same for their own fields.
	/// </summary>
	internal static void InitInitializationProgress0()
	{
		initializationProgress0 = default(CrtImplementationDetails.Progress.State);
	}

	internal static void InitInitializationProgress1()
	{
		initializationProgress1 = default(CrtImplementationDetails.Progress.State);
	}

	internal static void InitInitializationProgress2()
	{
		initializationProgress2 = default(CrtImplementationDetails.Progress.State);
	}

	internal static void InitInitializationProgress3()
	{
		initializationProgress3 = default(CrtImplementationDetails.Progress.State);
	}

	/// <summary>
	/// A stored value of -1 means no context is held. The method deactivates and releases the
	/// context once, then writes -1 back, so a second call does nothing.
	/// </summary>
	internal static unsafe void ReleaseActivationContext(CrtImplementationDetails.ActivationContext* p)
	{
		// The context handle lives in the first 8 bytes of the block. The -1 tested here matches
		// the failure value CreateActCtxW returns, so a block that never received a context is
		// skipped.
		if (*((Int64*)p) != -1L)
		{
			// The context must be deactivated before it is released. Releasing an active context
			// would leave a dangling activation.
			DeactivateContext(p);
			// The stored integer is turned back into the handle pointer that ReleaseActCtx
			// expects.
			ReleaseActCtx((void*)(*((Int64*)p)));
			*((Int64*)p) = -1L;
		}
	}

	/// <summary>
	/// The handle's message is set before registering, so that a failure during registration
	/// reports the unload-specific text.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe void RegisterUnloadHandler(CrtImplementationDetails.LanguageSupport* p)
	{
		SetHandleTarget((StringHandle*)p, "The C++ module failed to load during registration for the unload events.\n");
		// Registering OnProcessExit here routes unload events to it. It still does nothing until
		// exitHandlersEnabled is non-zero.
		RegisterModuleUninitializer(new EventHandler(OnProcessExit));
	}

	internal static void RunExitCallback()
	{
		// Unlike OnProcessExit, this call neither checks nor sets exitCallbackStarted. It is used
		// on the load-failure path.
		_app_exit_callback();
	}

	/// <summary>
	/// PrePrepareMethod together with the reliability contract lets the runtime prepare this method
	/// in advance. It can then run during unload without needing fresh JIT compilation.
	/// </summary>
	[ReliabilityContractAttribute(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethodAttribute]
	internal static void OnProcessExit(Object source, EventArgs arguments)
	{
		// The Exchange guard makes _app_exit_callback run at most once, even if several unload
		// events fire or fire concurrently. Nothing runs until exitHandlersEnabled has been set to
		// non-zero.
		if (exitHandlersEnabled != 0 && Interlocked.Exchange(ref exitCallbackStarted, 1) == 0)
		{
			_app_exit_callback();
		}
	}

	/// <summary>
	/// This runs the exit callbacks after a failed load. If that cleanup throws, the original
	/// exception is wrapped together with the cleanup exception, so neither is lost.
	/// </summary>
	[ReliabilityContractAttribute(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThroughAttribute]
	internal static unsafe void CleanupAfterFailure(CrtImplementationDetails.LanguageSupport* p, Exception innerException)
	{
		// If RunExitCallback completes, this method returns normally, and
		// InitializeLanguageSupport then goes on to report the original failure.
		try
		{
			RunExitCallback();
		}
		catch (Exception exception)
		{
			// Both exceptions travel together here. innerException is the load failure and
			// exception is the cleanup failure.
			ThrowNestedModuleLoadException(innerException, exception);
		}
		catch
		{
			// This catches non-Exception throws, for example native C++ exceptions. There is then
			// no second exception object to pass along, so null is sent.
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	/// <summary>
	/// The message stored in the handle first is the one reported if InitializeModule throws.
	/// RegisterUnloadHandler overwrites it with its own message for its own failure case.
	/// </summary>
	[DebuggerStepThroughAttribute]
	[ReliabilityContractAttribute(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void InitializeLanguageSupport(CrtImplementationDetails.LanguageSupport* p)
	{
		try
		{
			SetHandleTarget((StringHandle*)p, "The C++ module failed to load.\n");
			// Any exception from module initialization lands in one of the two catch blocks below
			// while the load message is still in the handle.
			InitializeModule(p);
		}
		catch (Exception exception)
		{
			// Cleanup must run before ThrowModuleLoadException, because that call throws and
			// nothing after it executes.
			CleanupAfterFailure(p, exception);
			// The message is read back from the GCHandle that was set at the start of the try
			// block.
			ThrowModuleLoadException(GetHandleTarget((StringHandle*)p), exception);
		}
		catch
		{
			// A non-Exception throw leaves no exception object, so null is passed as the inner
			// exception both to the cleanup and to the final report.
			CleanupAfterFailure(p, null);
			ThrowModuleLoadException(GetHandleTarget((StringHandle*)p), null);
		}
	}

	/// <summary>
	/// This allocates the GCHandle that the message helpers read, so it must run before
	/// InitializeLanguageSupport or RegisterUnloadHandler. DestructLanguageSupport frees the
	/// handle.
	/// </summary>
	internal static unsafe CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* p)
	{
		AllocHandle((StringHandle*)p);
		return p;
	}

	/// <summary>
	/// This frees the handle from ConstructLanguageSupport and zeroes its slot. Any message still
	/// stored in it becomes collectable.
	/// </summary>
	internal static unsafe void DestructLanguageSupport(CrtImplementationDetails.LanguageSupport* p)
	{
		FreeHandle((StringHandle*)p);
	}

	/// <summary>
	/// This allocates an empty (null-target) normal GCHandle and stores its raw value in the first
	/// 8 bytes of the block. It must be paired with FreeHandle, or the handle leaks.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe StringHandle* AllocHandle(StringHandle* p)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*((Int64*)p) = (Int64)handle;
		return p;
	}

	/// <summary>
	/// This converts the stored integer back to a GCHandle, frees it and zeroes the slot. A second
	/// call would convert 0, and freeing that GCHandle throws InvalidOperationException, so each
	/// AllocHandle must be matched by exactly one FreeHandle.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe void FreeHandle(StringHandle* p)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		gCHandle.Free();
		*((Int64*)p) = 0;
	}

	/// <summary>
	/// This replaces the handle's target in place. The handle itself is unchanged, so the block
	/// needs no rewrite.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe StringHandle* SetHandleTarget(StringHandle* p, String t)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		// The string previously held becomes collectable once nothing else refers to it.
		gCHandle.Target = t;
		return p;
	}

	/// <summary>
	/// This returns null while the handle still has the null target from AllocHandle. A target of
	/// any non-string type makes the cast throw InvalidCastException.
	/// </summary>
	internal static unsafe String GetHandleTarget(StringHandle* p)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		return (String)gCHandle.Target;
	}

	internal static void InitYesValue1()
	{
		yesValue1 = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNoValue1()
	{
		noValue1 = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybeValue1()
	{
		maybeValue1 = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccessValue1()
	{
		noAccessValue1 = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitReadAccessValue1()
	{
		readAccessValue1 = vc_attributes.AccessType.Read;
	}

	internal static void InitWriteAccessValue1()
	{
		writeAccessValue1 = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWriteAccessValue1()
	{
		readWriteAccessValue1 = vc_attributes.AccessType.ReadWrite;
	}

	/// <summary>
	/// Both spellings register into the same per-AppDomain exit list.
	/// </summary>
	internal static unsafe Int32 _atexit_m(delegate*<void> _Function)
	{
		return _atexit_m_appdomain(_Function);
	}

	/// <summary>
	/// This has the same destination as _atexit_m. It adds to the per-AppDomain exit list and
	/// returns that call's result unchanged.
	/// </summary>
	internal static unsafe Int32 atexit(delegate*<void> _Function)
	{
		return _atexit_m_appdomain(_Function);
	}

	internal static unsafe void* AllocateMemory(UInt64 cb)
	{
		return @new(cb);
	}

	internal static void InitYesValue2()
	{
		yesValue2 = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNoValue2()
	{
		noValue2 = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybeValue2()
	{
		maybeValue2 = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccessValue2()
	{
		noAccessValue2 = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitReadAccessValue2()
	{
		readAccessValue2 = vc_attributes.AccessType.Read;
	}

	internal static void InitWriteAccessValue2()
	{
		writeAccessValue2 = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWriteAccessValue2()
	{
		readWriteAccessValue2 = vc_attributes.AccessType.ReadWrite;
	}

	/// <summary>
	/// The value 32 is the size reported to the runtime for the exception record.
	/// </summary>
	[ReliabilityContractAttribute(Consistency.WillNotCorruptState, Cer.Success)]
	internal static Int32 ___CxxQueryExceptionSize()
	{
		return 32;
	}

	internal static void InitYesValue3()
	{
		yesValue3 = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNoValue3()
	{
		noValue3 = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybeValue3()
	{
		maybeValue3 = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccessValue3()
	{
		noAccessValue3 = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitReadAccessValue3()
	{
		readAccessValue3 = vc_attributes.AccessType.Read;
	}

	internal static void InitWriteAccessValue3()
	{
		writeAccessValue3 = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWriteAccessValue3()
	{
		readWriteAccessValue3 = vc_attributes.AccessType.ReadWrite;
	}

	/// <summary>
	/// Memory freed here must come from malloc. DeleteObject, by contrast, goes through the
	/// runtime's operator delete.
	/// </summary>
	internal static unsafe void delete(void* p)
	{
		free(p);
	}

	internal static void InitYesValue4()
	{
		yesValue4 = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNoValue4()
	{
		noValue4 = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybeValue4()
	{
		maybeValue4 = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccessValue4()
	{
		noAccessValue4 = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitReadAccessValue4()
	{
		readAccessValue4 = vc_attributes.AccessType.Read;
	}

	internal static void InitWriteAccessValue4()
	{
		writeAccessValue4 = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWriteAccessValue4()
	{
		readWriteAccessValue4 = vc_attributes.AccessType.ReadWrite;
	}

	internal static void InitYesValue5()
	{
		yesValue5 = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNoValue5()
	{
		noValue5 = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybeValue5()
	{
		maybeValue5 = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccessValue5()
	{
		noAccessValue5 = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitReadAccessValue5()
	{
		readAccessValue5 = vc_attributes.AccessType.Read;
	}

	internal static void InitWriteAccessValue5()
	{
		writeAccessValue5 = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWriteAccessValue5()
	{
		readWriteAccessValue5 = vc_attributes.AccessType.ReadWrite;
	}

	/// <summary>
	/// Watson is invoked only for a non-zero error code. A result of 0 from the secure CRT calls
	/// means success.
	/// </summary>
	internal static unsafe void _invoke_watson_if_error(Int32 _ExpressionError, Char* _Expression, Char* _Function, Char* _File, UInt32 _Line, UInt64 _Reserved)
	{
		if (_ExpressionError != 0)
		{
			// The arguments pass through unchanged, so the report names the expression, function,
			// file and line the caller supplied.
			_invoke_watson(_Expression, _Function, _File, _Line, _Reserved);
		}
	}

	/// <summary>
	/// Both pointers are forwarded unchanged to GetTypeInfoNameInternal, and its result is returned
	/// as is.
	/// </summary>
	internal static unsafe SByte* GetTypeInfoName(type_info* p, __type_info_node* __ptype_info_node)
	{
		return GetTypeInfoNameInternal(p, __ptype_info_node);
	}

	internal static void InitYesValue6()
	{
		yesValue6 = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNoValue6()
	{
		noValue6 = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybeValue6()
	{
		maybeValue6 = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccessValue6()
	{
		noAccessValue6 = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitReadAccessValue6()
	{
		readAccessValue6 = vc_attributes.AccessType.Read;
	}

	internal static void InitWriteAccessValue6()
	{
		writeAccessValue6 = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWriteAccessValue6()
	{
		readWriteAccessValue6 = vc_attributes.AccessType.ReadWrite;
	}

	/// <summary>
	/// This pairs with operator new. Memory that came from malloc belongs to delete instead, which
	/// calls free.
	/// </summary>
	internal static unsafe void DeleteObject(void* p)
	{
		OperatorDelete(p);
	}

	internal static void InitYesValue7()
	{
		yesValue7 = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNoValue7()
	{
		noValue7 = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybeValue7()
	{
		maybeValue7 = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccessValue7()
	{
		noAccessValue7 = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitReadAccessValue7()
	{
		readAccessValue7 = vc_attributes.AccessType.Read;
	}

	internal static void InitWriteAccessValue7()
	{
		writeAccessValue7 = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWriteAccessValue7()
	{
		readWriteAccessValue7 = vc_attributes.AccessType.ReadWrite;
	}

	internal static void InitYesValue8()
	{
		yesValue8 = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNoValue8()
	{
		noValue8 = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybeValue8()
	{
		maybeValue8 = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccessValue8()
	{
		noAccessValue8 = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitReadAccessValue8()
	{
		readAccessValue8 = vc_attributes.AccessType.Read;
	}

	internal static void InitWriteAccessValue8()
	{
		writeAccessValue8 = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWriteAccessValue8()
	{
		readWriteAccessValue8 = vc_attributes.AccessType.ReadWrite;
	}

	/// <summary>
	/// This returns the lock handle boxed as a GCHandle, or null when no lock object is stored.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe ValueType GetStoredValue()
	{
		if (lockHandle != null)
		{
			IntPtr handle = new IntPtr(lockHandle);
			// Returning the GCHandle as ValueType boxes the struct. Callers get a copy of the
			// handle, not the object it refers to.
			return GCHandle.FromIntPtr(handle);
		}
		return null;
	}

	[DebuggerStepThroughAttribute]
	internal static unsafe void SetStoredValue(Object value)
	{
		// The slot is cleared before the new object is stored, so StoreLockObject always starts
		// from an empty slot.
		lockHandle = null;
		StoreLockObject(value);
	}

	[DebuggerStepThroughAttribute]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean IsLockInitialized()
	{
		// The U1 attribute marshals the result as a single byte for native callers. The test only
		// checks whether GetLockObject yields an object.
		return GetLockObject() != null;
	}

	/// <summary>
	/// This creates the lock object lazily on first use and resets the count to 0. Every call then
	/// adds one reference, which ReleaseInitialization or DecrementLockReference must balance.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe void EnsureInitialized()
	{
		if (!IsLockInitialized())
		{
			// A new plain object serves as the monitor. Its identity is what EnterLock and
			// TryEnterLock lock on.
			Object value = new Object();
			lockHandle = null;
			StoreLockObject(value);
			// The count is reset only when the object is created, and the increment after the if
			// then makes it 1. For example, three calls create one object and leave a count of 3;
			// three releases bring it back to 0 and destroy it.
			lockReferenceCount = 0;
		}
		// This increment happens on every call, including the first. After the first call the
		// count is 1.
		lockReferenceCount++;
	}

	[DebuggerStepThroughAttribute]
	internal static void ReleaseInitialization()
	{
		// The lock object is destroyed when the count drops to exactly 0. An unbalanced extra
		// release drives the count negative, and the object is then never destroyed again.
		lockReferenceCount--;
		if (lockReferenceCount == 0)
		{
			DestroyLockObject();
		}
	}

	/// <summary>
	/// There is no null check here, unlike TryEnterLock. Calling it before EnsureInitialized passes
	/// null to Monitor.Enter, which throws.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static void EnterLock()
	{
		Monitor.Enter(GetLockObject());
	}

	[DebuggerStepThroughAttribute]
	internal static void ExitLock()
	{
		// Monitor.Exit throws SynchronizationLockException when the calling thread does not hold
		// the monitor, and it also throws for a null object. Call it only after a successful
		// EnterLock or TryEnterLock.
		Monitor.Exit(GetLockObject());
	}

	/// <summary>
	/// This enters the monitor only if the lock object exists. A true result must be matched by
	/// TryExitLock or ExitLock on the same thread.
	/// </summary>
	[DebuggerStepThroughAttribute]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean TryEnterLock()
	{
		Boolean result = false;
		if (IsLockInitialized())
		{
			// Monitor.Enter blocks until the monitor is free. The check before it covers only the
			// case where no lock object exists.
			Monitor.Enter(GetLockObject());
			result = true;
		}
		return result;
	}

	/// <summary>
	/// This exits the monitor only if the lock object exists. It returns false, and does nothing,
	/// when the lock was never created or was already destroyed.
	/// </summary>
	[DebuggerStepThroughAttribute]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean TryExitLock()
	{
		Boolean result = false;
		if (IsLockInitialized())
		{
			// The calling thread must hold the monitor from an earlier enter, or Monitor.Exit
			// throws SynchronizationLockException.
			Monitor.Exit(GetLockObject());
			result = true;
		}
		return result;
	}

	/// <summary>
	/// This takes a reference and reports whether the lock object now exists. The caller owns that
	/// reference even if it goes on to do nothing with the lock.
	/// </summary>
	[DebuggerStepThroughAttribute]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean InitializeLockAndCheck()
	{
		EnsureInitialized();
		return IsLockInitialized();
	}

	/// <summary>
	/// The steps are the same as in ReleaseInitialization. After two EnsureInitialized calls the
	/// count is 2: one decrement leaves 1 and keeps the object, and the next reaches 0 and destroys
	/// it.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static void DecrementLockReference()
	{
		lockReferenceCount--;
		if (lockReferenceCount == 0)
		{
			DestroyLockObject();
		}
	}

	/// <summary>
	/// The reference taken below is not given back in this method. The count therefore stays at
	/// least 1, and the lock object survives after the method returns.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe Int32 _initatexit_app_domain()
	{
		// The list is set up only when the lock object exists after taking a reference. Whatever
		// the outcome, the method returns 1.
		if (InitializeLockAndCheck())
		{
			// The exit list is a raw 256-byte block holding 32 function pointers of 8 bytes each
			// (32 × 8 = 256). It must stay in step with the 32 stored in
			// __exit_list_size_app_domain below.
			IntPtr exitList = Marshal.AllocHGlobal(256);
			// Begin and end are kept encoded, so every reader must pass them through
			// _decode_pointer before use. Storing a raw pointer here would make the decode step
			// return garbage.
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(exitList.ToPointer());
			// Begin and end start out equal, which marks the list as empty. Entries are appended
			// by advancing the end pointer.
			__onexitend_app_domain = __onexitbegin_app_domain;
			// This is the capacity in entries, not bytes. It matches the 256-byte allocation above
			// and the value stored by InitDefaultExitListCapacity.
			__exit_list_size_app_domain = 32ul;
			// This handler is registered before any user handler, so it is the first entry in the
			// list.
			_atexit_m_appdomain(&__clean_type_info_names);
		}
		// The caller receives 1 even when the list was not set up.
		return 1;
	}

	internal static void InitYesValue9()
	{
		yesValue9 = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNoValue9()
	{
		noValue9 = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybeValue9()
	{
		maybeValue9 = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccessValue9()
	{
		noAccessValue9 = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitReadAccessValue9()
	{
		readAccessValue9 = vc_attributes.AccessType.Read;
	}

	internal static void InitWriteAccessValue9()
	{
		writeAccessValue9 = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWriteAccessValue9()
	{
		readWriteAccessValue9 = vc_attributes.AccessType.ReadWrite;
	}

	[DebuggerStepThroughAttribute]
	internal static ModuleHandle GetCurrentModuleHandle()
	{
		// ThisModule serves only as an anchor. Its Module is the one containing this code, so
		// method tokens resolve against the right metadata.
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// The incoming "pointer" is really a metadata method token held in pointer form. It is
	/// narrowed to 32 bits, resolved against this module, and replaced by the JIT entry point.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetCurrentModuleHandle();
		// Metadata tokens are 32 bits, so narrowing through Int64 keeps the whole value; a
		// pointer-form value of 0x0000000006000012, for example, becomes the token 0x06000012. An
		// invalid token makes ResolveMethodHandle throw.
		RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((Int32)(Int64)methodToken);
		// GetFunctionPointer may cause the method to be compiled. The address it returns is the
		// callable native entry point.
		return (delegate*<void*>)methodHandle.GetFunctionPointer().ToPointer();
	}

	internal static void SetPageSizeFlag()
	{
		pageSizeFlag = 65537u;
	}

	/// <summary>
	/// This creates an empty owner holding a null pointer. On such an owner, release returns null
	/// and destroy frees nothing.
	/// </summary>
	internal static unsafe ExtensionOwner* InitializeExtensionOwner(ExtensionOwner* p)
	{
		*((Int64*)p) = 0;
		return p;
	}

	/// <summary>
	/// The slot is zeroed before allocating, so the owner holds null, not garbage, if
	/// AllocateBuffer fails.
	/// </summary>
	internal static unsafe ExtensionOwner* InitializeExtensionOwner(ExtensionOwner* p, UInt64 size)
	{
		*((Int64*)p) = 0;
		*((Int64*)p) = (Int64)AllocateBuffer(p, size);
		return p;
	}

	internal static unsafe void DestroyExtensionOwner(ExtensionOwner* p)
	{
		// release nulls the slot before free runs, so a second destroy frees null, which free
		// accepts and ignores.
		FreeExtension(p, release(p));
	}

	internal static unsafe _CERT_EXTENSION* @get(ExtensionOwner* x)
	{
		// This reads the pointer without taking it. The owner still frees it later, so the caller
		// must not.
		return (_CERT_EXTENSION*)(*((Int64*)x));
	}

	/// <summary>
	/// This is a move. Ownership transfers from src, src is left null, and the pointer previously
	/// held by p is freed by reset.
	/// </summary>
	internal static unsafe ExtensionOwner* AssignExtensionOwner(ExtensionOwner* p, ExtensionOwner* src)
	{
		// src is nulled before reset runs, which makes self-assignment keep the pointer. With p
		// equal to src, release inside reset finds 0, free(null) does nothing, and the saved
		// pointer is stored back.
		_CERT_EXTENSION* extension = (_CERT_EXTENSION*)(*((Int64*)src));
		*((Int64*)src) = 0;
		reset(p, extension);
		return p;
	}

	/// <summary>
	/// This forwards to ReleaseOwnedBuffer, which decides how the held buffer is returned.
	/// </summary>
	internal static unsafe void DestroyOwnedBuffer(ByteBufferOwner* p)
	{
		ReleaseOwnedBuffer(p);
	}

	internal static unsafe byte* GetOwnedBuffer(ByteBufferOwner* p)
	{
		// This reads the pointer in the first 8 bytes without changing ownership.
		return (byte*)(*((Int64*)p));
	}

	internal static unsafe void DestroyOwnedString(StringOwner* p)
	{
		ReleaseOwnedString(p);
	}

	/// <summary>
	/// Like GetOwnedBuffer, this is a non-owning read of the first 8 bytes.
	/// </summary>
	internal static unsafe SByte* GetOwnedString(StringOwner* p)
	{
		return (SByte*)(*((Int64*)p));
	}

	/// <summary>
	/// Destruction walks down the base chain, from list to list value to node holder to allocator
	/// base. Each step reinterprets the same address, which relies on each base sitting at offset
	/// 0.
	/// </summary>
	internal static unsafe void DestroyList(std.bt* p)
	{
		DestroyListValue((std._List_val*)p);
	}

	internal static unsafe void DestroyListValue(std._List_val* p)
	{
		DestroyListNodes((std._List_nod*)p);
	}

	internal static unsafe void DestroyListNodes(std._List_nod* p)
	{
		DestroyListAllocator((std._Container_base_aux_alloc_real*)p);
	}

	/// <summary>
	/// A node's next link is its first 8 bytes, so the node's own address serves as the address of
	/// that link.
	/// </summary>
	internal static unsafe std._List_nod._Node** GetNextNodeReference(std._List_nod._Node* _Pnode)
	{
		return (std._List_nod._Node**)_Pnode;
	}

	/// <summary>
	/// The allocators here carry no state, so constructing one writes nothing and returns p. The
	/// copy form below likewise ignores r.
	/// </summary>
	internal static unsafe ElementAllocator* ConstructAllocator(ElementAllocator* p)
	{
		return p;
	}

	[SpecialNameAttribute]
	internal static unsafe ElementAllocator* ConstructAllocator(ElementAllocator* p, ElementAllocator* r)
	{
		return p;
	}

	/// <summary>
	/// The element count is ignored because the block is freed whole, with free, through delete.
	/// </summary>
	internal static unsafe void DeallocateNode(std.NodeAllocator* p, std._List_nod._Node* _Ptr, UInt64 __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// This destroys the node's members but keeps its memory, because DestroyNodeObject passes 0 to
	/// DestructNode.
	/// </summary>
	internal static unsafe void DestroyNode(std.NodeAllocator* p, std._List_nod._Node* _Ptr)
	{
		DestroyNodeObject(_Ptr);
	}

	/// <summary>
	/// This hands the pointer to the caller and nulls the slot. The caller becomes responsible for
	/// freeing it.
	/// </summary>
	internal static unsafe _CERT_EXTENSION* release(ExtensionOwner* x)
	{
		_CERT_EXTENSION* result = (_CERT_EXTENSION*)(*((Int64*)x));
		*((Int64*)x) = 0;
		return result;
	}

	/// <summary>
	/// The old pointer is freed before the new one is stored. Passing the pointer already held
	/// would free it and then store a dangling value.
	/// </summary>
	internal static unsafe void reset(ExtensionOwner* x, _CERT_EXTENSION* p)
	{
		FreeExtension(x, release(x));
		*((Int64*)x) = (Int64)p;
	}

	/// <summary>
	/// The pointer is released with the C runtime free. The buffer must therefore have been
	/// obtained from the matching malloc, not from new or a CryptoAPI allocator.
	/// </summary>
	internal static unsafe void FreeExtension(ExtensionOwner* r, _CERT_EXTENSION* p)
	{
		free(p);
	}

	/// <summary>
	/// The iterator and const_iterator share one layout, so the same address is reinterpreted and
	/// the const routine does the work.
	/// </summary>
	internal static unsafe StringOwner* DereferenceIterator(std.list.iterator* p)
	{
		return DereferenceConstIterator((std.list.const_iterator*)p);
	}

	/// <summary>
	/// This advances the iterator in place and returns p, like a prefix increment.
	/// </summary>
	internal static unsafe std.list.iterator* IncrementIterator(std.list.iterator* p)
	{
		IncrementConstIterator((std.list.const_iterator*)p);
		return p;
	}

	/// <summary>
	/// As in DeallocateNode, the count is ignored and the block goes to free.
	/// </summary>
	internal static unsafe void DeallocateAuxContainer(std.AuxContainerAllocator* p, std._Aux_cont* _Ptr, UInt64 __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// The node count is forwarded to AllocateNodeArray, with null as the second argument.
	/// </summary>
	internal static unsafe std._List_nod._Node* AllocateNodes(std.NodeAllocator* p, UInt64 _Count)
	{
		return AllocateNodeArray(_Count, null);
	}

	internal static unsafe void ConstructNodePointer(std.NodePointerAllocator* p, std._List_nod._Node** _Ptr, std._List_nod._Node** _Val)
	{
		ConstructPointerInPlace(_Ptr, _Val);
	}

	/// <summary>
	/// A node pointer has no destructor, so DestroyPointerInPlace has nothing to do.
	/// </summary>
	internal static unsafe void DestroyNodePointer(std.NodePointerAllocator* p, std._List_nod._Node** _Ptr)
	{
		DestroyPointerInPlace(_Ptr);
	}

	/// <summary>
	/// The iterator is built by the const_iterator constructor over the same memory, which records
	/// the node and the owning list.
	/// </summary>
	internal static unsafe std.list.iterator* ConstructIterator(std.list.iterator* p, std._List_nod._Node* _Pnode, std.list* _Plist)
	{
		ConstructConstIterator((std.list.const_iterator*)p, _Pnode, _Plist);
		return p;
	}

	/// <summary>
	/// This copy-constructs an owned-string element at _Ptr from _Val through
	/// ConstructElementInPlace.
	/// </summary>
	internal static unsafe void ConstructElement(ElementAllocator* p, StringOwner* _Ptr, StringOwner* _Val)
	{
		ConstructElementInPlace(_Ptr, _Val);
	}

	/// <summary>
	/// Both iterator forms begin detached: ConstructIteratorBase zeroes the container slot, so
	/// HasContainer returns false until AdoptContainer runs.
	/// </summary>
	internal static unsafe std.AuxIterator* ConstructAuxIterator(std.AuxIterator* p)
	{
		ConstructAuxConstIterator((std.AuxConstIterator*)p);
		return p;
	}

	internal static unsafe std.AuxIteratorBase* ConstructAuxIteratorBase(std.AuxIteratorBase* p)
	{
		ConstructIteratorBase((std._Iterator_base_aux*)p);
		return p;
	}

	internal static unsafe std.AuxConstIterator* ConstructAuxConstIterator(std.AuxConstIterator* p)
	{
		ConstructIteratorBase((std._Iterator_base_aux*)p);
		return p;
	}

	/// <summary>
	/// This is the largest element count whose byte size still fits in 64 bits for 16-byte
	/// elements: 18446744073709551615 / 16 = 1152921504606846975. The ternary guarantees a result
	/// of at least 1.
	/// </summary>
	internal static unsafe UInt64 GetMaxElementCount(ElementAllocator* p)
	{
		UInt64 count = 1152921504606846975ul;
		return 0ul < count ? count : 1ul;
	}

	/// <summary>
	/// As in AllocateNodes, the count is forwarded with a null second argument.
	/// </summary>
	internal static unsafe std._Aux_cont* AllocateAuxContainers(std.AuxContainerAllocator* p, UInt64 _Count)
	{
		return AllocateAuxContainerArray(_Count, null);
	}

	internal static unsafe void DestroyNodeObject(std._List_nod._Node* _Ptr)
	{
		DestructNode(_Ptr, 0u);
	}

	/// <summary>
	/// This rebinds from the element allocator. There is no state to copy, so p is returned as is.
	/// </summary>
	internal static unsafe std.NodePointerAllocator* ConstructNodePointerAllocator(std.NodePointerAllocator* p, ElementAllocator* r)
	{
		return p;
	}

	internal static unsafe void ConstructPointerInPlace(std._List_nod._Node** _Ptr, std._List_nod._Node** _Val)
	{
		// This is placement new. It constructs in place at _Ptr, which is never allocated here,
		// and only copies the 8-byte node pointer when the address is non-null.
		std._List_nod._Node** ptr = (std._List_nod._Node**)@new(8ul, _Ptr);
		// A null address causes no write. With a valid address, the 8-byte value at _Val is copied
		// into the slot at _Ptr.
		if (ptr != null)
		{
			*((Int64*)ptr) = *((Int64*)_Val);
		}
	}

	internal static unsafe void DestroyPointerInPlace(std._List_nod._Node** _Ptr)
	{
	}

	/// <summary>
	/// Like the other rebinding constructors, this ignores r and writes nothing.
	/// </summary>
	internal static unsafe std.NodeAllocator* ConstructNodeAllocator(std.NodeAllocator* p, ElementAllocator* r)
	{
		return p;
	}

	internal static unsafe std.AuxContainerAllocator* ConstructAuxAllocator(std.AuxContainerAllocator* p, ElementAllocator* r)
	{
		return p;
	}

	/// <summary>
	/// Bit 0 of r selects whether the node's memory is freed after its members are destroyed.
	/// DestroyNodeObject passes 0, so the memory is kept for the caller to deallocate.
	/// </summary>
	internal static unsafe void* DestructNode(std._List_nod._Node* p, UInt32 r)
	{
		// Members are destroyed before the memory is freed, since the memory holds them. For
		// example, r = 1 destroys and frees, while r = 0 or r = 2 only destroys. When bit 0 was
		// set, the returned p no longer points to live memory.
		DestructNodeMembers(p);
		if ((r & 1u) != 0u)
		{
			delete(p);
		}
		return p;
	}

	/// <summary>
	/// This is tag dispatch only. Raw pointers are random-access iterators, so the tag pointer
	/// comes back unchanged and nothing is read from r.
	/// </summary>
	internal static unsafe std.random_access_iterator_tag* GetIteratorCategory(std.random_access_iterator_tag* p, byte** r)
	{
		return p;
	}

	/// <summary>
	/// This unwraps a plain pointer iterator by reading the address stored at _It. The tag argument
	/// only selects the overload below.
	/// </summary>
	internal static unsafe byte* CheckedBase(byte** _It)
	{
		return CheckedBase(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal static unsafe std.random_access_iterator_tag* GetIteratorCategoryPair(std.random_access_iterator_tag* p, byte** r, byte** s)
	{
		return p;
	}

	/// <summary>
	/// This returns an empty scalar-pointer tag. Its type, not any value, selects the overload that
	/// receives it.
	/// </summary>
	internal static unsafe std._Scalar_ptr_iterator_tag GetPointerCategory(byte** p, byte** r)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	internal static unsafe std.random_access_iterator_tag* GetIteratorCategory(std.random_access_iterator_tag* p, sbyte** r)
	{
		return p;
	}

	/// <summary>
	/// This reads the 8-byte pointer stored at _It, with no range check.
	/// </summary>
	internal static unsafe byte* CheckedBase(byte** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (byte*)(*((Int64*)_It));
	}

	internal static unsafe SByte* CheckedBase(SByte** _It)
	{
		return CheckedBase(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal static unsafe std.random_access_iterator_tag* GetIteratorCategoryPair(std.random_access_iterator_tag* p, sbyte** r, sbyte** s)
	{
		return p;
	}

	internal static unsafe std._Scalar_ptr_iterator_tag GetPointerCategory(SByte** p, SByte** r)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// This is the destination-side counterpart of CheckedBase and reads the stored pointer in the
	/// same way.
	/// </summary>
	internal static unsafe byte* CheckedBaseForDestination(byte** _It)
	{
		return CheckedBaseForDestination(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal static unsafe std.random_access_iterator_tag* GetIteratorCategoryPairForDestination(std.random_access_iterator_tag* p, byte** r, byte** s)
	{
		return p;
	}

	internal static unsafe std._Scalar_ptr_iterator_tag GetPointerCategoryForDestination(byte** p, byte** r)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	internal static unsafe SByte* CheckedBase(SByte** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (SByte*)(*((Int64*)_It));
	}

	internal static unsafe byte* CheckedBaseForDestination(byte** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (byte*)(*((Int64*)_It));
	}

	/// <summary>
	/// Only the low byte of _Val is written to each of _Count bytes.
	/// </summary>
	internal static unsafe void FillBytes(SByte* _First, UInt64 _Count, Int32 _Val, std._Range_checked_iterator_tag __unnamed003)
	{
		// memset takes destination, value and count, so _Count and _Val swap places here. For
		// example, _Val 0x141 with _Count 3 writes 0x41 into three bytes.
		memset(_First, _Val, _Count);
	}

	/// <summary>
	/// The container pointer becomes the record's first 8 bytes, which GetContainer later reads
	/// back.
	/// </summary>
	internal static unsafe std._Aux_cont* ConstructAuxContainer(std._Aux_cont* p, std._Container_base_aux* _Pcont)
	{
		*((Int64*)p) = (Int64)_Pcont;
		return p;
	}

	internal static unsafe void delete(void* p, void* r)
	{
	}

	/// <summary>
	/// In this placement form the size is ignored and the given address is returned. A null _Where
	/// therefore gives null, which ConstructPointerInPlace tests for.
	/// </summary>
	internal static unsafe void* @new(UInt64 __unnamed000, void* _Where)
	{
		return _Where;
	}

	internal static unsafe std._Container_base_aux* ConstructContainerBase(std._Container_base_aux* p)
	{
		return p;
	}

	/// <summary>
	/// Zero in the first 8 bytes means detached, which is exactly what HasContainer tests.
	/// </summary>
	internal static unsafe std._Iterator_base_aux* ConstructIteratorBase(std._Iterator_base_aux* p)
	{
		*((Int64*)p) = 0;
		return p;
	}

	/// <summary>
	/// This copies the container pointer stored in _Pcont, not _Pcont's own address.
	/// </summary>
	internal static unsafe void AdoptContainer(std._Iterator_base_aux* p, std._Container_base_aux* _Pcont)
	{
		*((Int64*)p) = *((Int64*)_Pcont);
	}

	/// <summary>
	/// This reads back the pointer that ConstructAuxContainer stored.
	/// </summary>
	internal static unsafe std._Container_base_aux* GetContainer(std._Aux_cont* p)
	{
		return (std._Container_base_aux*)(*((Int64*)p));
	}

	/// <summary>
	/// True when the iterator is attached to a container.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe Boolean HasContainer(std._Iterator_base_aux* p)
	{
		return *((Int64*)p) != 0;
	}

	/// <summary>
	/// Only the stateless allocator part is constructed, so this writes no bytes.
	/// CopyConstructString then calls TidyString to set the fields.
	/// </summary>
	[SpecialNameAttribute]
	internal static unsafe std._String_val* ConstructStringValue(std._String_val* p, std._String_val* _Right)
	{
		ConstructCharAllocator((CharAllocator*)p, (CharAllocator*)_Right);
		return p;
	}

	/// <summary>
	/// memmove_s allows the source and destination to overlap, unlike memcpy_s in CopyCharsCore.
	/// The error code it returns is discarded.
	/// </summary>
	internal static unsafe SByte* MoveCharsCore(SByte* _First1, UInt64 _Size_in_bytes, SByte* _First2, UInt64 _Count)
	{
		// _Size_in_bytes is the destination capacity. With a capacity of 8 and a count of 10,
		// memmove_s fails with a non-zero code, yet _First1 is still returned.
		memmove_s(_First1, _Size_in_bytes, _First2, _Count);
		return _First1;
	}

	internal static unsafe SByte* MoveChars(SByte* _First1, UInt64 _Size, SByte* _First2, UInt64 _Count, std._Secure_char_traits_tag __unnamed004)
	{
		return MoveCharsCore(_First1, _Size, _First2, _Count);
	}

	/// <summary>
	/// The four-argument form supplies the secure-traits tag, which routes the call to the bounded
	/// MoveCharsCore.
	/// </summary>
	internal static unsafe SByte* MoveChars(SByte* _First1, UInt64 _Size, SByte* _First2, UInt64 _Count)
	{
		return MoveChars(_First1, _Size, _First2, _Count, GetSecureCharTraitsTag());
	}

	/// <summary>
	/// The character allocator is stateless, so copying one writes nothing and returns p.
	/// </summary>
	[SpecialNameAttribute]
	internal static unsafe CharAllocator* ConstructCharAllocator(CharAllocator* p, CharAllocator* r)
	{
		return p;
	}

	internal static unsafe std._String_val* ConstructStringValue(std._String_val* p, CharAllocator* _Al)
	{
		ConstructCharAllocator((CharAllocator*)p, _Al);
		return p;
	}

	internal static unsafe CharAllocator* ConstructCharAllocator(CharAllocator* p)
	{
		return p;
	}

	/// <summary>
	/// For "abc" the result is 3, because the terminator is not counted.
	/// </summary>
	internal static unsafe UInt64 GetLength(SByte* _First)
	{
		return strlen(_First);
	}

	/// <summary>
	/// _Ptr must point to a null-terminated string, since its length comes from strlen before the
	/// three-argument AssignString runs.
	/// </summary>
	internal static unsafe std.basic_string* AssignString(std.basic_string* p, SByte* _Ptr)
	{
		return AssignString(p, _Ptr, GetLength(_Ptr));
	}

	/// <summary>
	/// For 1-byte chars, the limit is the full UInt64 range.
	/// </summary>
	internal static unsafe UInt64 GetMaxCharCount(CharAllocator* p)
	{
		UInt64 count = UInt64.MaxValue;
		return 0ul < count ? count : 1ul;
	}

	/// <summary>
	/// One slot is reserved for the terminating null. With the maximum of 18446744073709551615
	/// chars, the result is 18446744073709551614. A count of 0 or 1 yields 1.
	/// </summary>
	internal static unsafe UInt64 GetMaxStringSize(std.basic_string* p)
	{
		UInt64 maxCount = GetMaxCharCount((CharAllocator*)p);
		if (maxCount <= 1)
		{
			return 1;
		}
		return maxCount - 1;
	}

	/// <summary>
	/// The count is forwarded to AllocateCharArray with null as the second argument.
	/// </summary>
	internal static unsafe SByte* AllocateChars(CharAllocator* p, UInt64 _Count)
	{
		return AllocateCharArray(_Count, null);
	}

	/// <summary>
	/// The allocator is copied first. The target is then reset to the empty state with no memory
	/// freed, and finally the whole of _Right is copied in, from position 0 to npos.
	/// </summary>
	[SpecialNameAttribute]
	internal static unsafe std.basic_string* CopyConstructString(std.basic_string* p, std.basic_string* _Right)
	{
		ConstructStringValue((std._String_val*)p, (std._String_val*)_Right);
		TidyString(p, false, 0ul);
		AssignString(p, _Right, 0ul, StringNpos);
		return p;
	}

	/// <summary>
	/// memcpy_s requires non-overlapping ranges. Use MoveChars where the source and destination may
	/// overlap.
	/// </summary>
	internal static unsafe SByte* CopyCharsCore(SByte* _First1, UInt64 _Size_in_bytes, SByte* _First2, UInt64 _Count)
	{
		// The return code is discarded, so a copy refused for lack of space still returns _First1.
		// For example, a capacity of 4 and a count of 5 fails silently, so callers must size the
		// destination.
		memcpy_s(_First1, _Size_in_bytes, _First2, _Count);
		return _First1;
	}

	internal static unsafe SByte* CopyChars(SByte* _First1, UInt64 _Size, SByte* _First2, UInt64 _Count, std._Secure_char_traits_tag __unnamed004)
	{
		return CopyCharsCore(_First1, _Size, _First2, _Count);
	}

	/// <summary>
	/// The tag is an empty value, and only its type matters for overload selection.
	/// </summary>
	internal static std._Secure_char_traits_tag GetSecureCharTraitsTag()
	{
		return default(std._Secure_char_traits_tag);
	}

	internal static unsafe SByte* CopyChars(SByte* _First1, UInt64 _Size, SByte* _First2, UInt64 _Count)
	{
		return CopyChars(_First1, _Size, _First2, _Count, GetSecureCharTraitsTag());
	}

	/// <summary>
	/// The count is ignored, and the characters go to free through delete.
	/// </summary>
	internal static unsafe void DeallocateChars(CharAllocator* p, SByte* _Ptr, UInt64 __unnamed001)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// This copies exactly one byte.
	/// </summary>
	internal static unsafe void AssignChar(SByte* _Left, SByte* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Passing true frees the buffer. The false used during copy construction only resets the
	/// fields.
	/// </summary>
	internal static unsafe void DestroyString(std.basic_string* p)
	{
		TidyString(p, true, 0ul);
	}

	/// <summary>
	/// This returns whatever GetStringBuffer returns for this string.
	/// </summary>
	internal static unsafe SByte* GetCString(std.basic_string* p)
	{
		return GetStringBuffer(p);
	}

	/// <summary>
	/// Destroying the container base releases nothing.
	/// </summary>
	internal static unsafe void DestroyContainerBase(std._Container_base_aux* p)
	{
	}

	/// <summary>
	/// The provider handle is stored as a raw 8-byte value. A handle of 0 marks that no context was
	/// acquired, and ReleaseCryptContext then does nothing.
	/// </summary>
	internal static unsafe Functors.FAutoRelease* ConstructAutoRelease(Functors.FAutoRelease* r, ulong p)
	{
		*((Int64*)r) = (Int64)p;
		return r;
	}

	/// <summary>
	/// A zero value marks no context acquired. A non-zero value is released with flags 0. The slot
	/// is not cleared afterwards.
	/// </summary>
	internal static unsafe void ReleaseCryptContext(Functors.FAutoRelease* p)
	{
		if (*((Int64*)p) != 0L)
		{
			// The result of CryptReleaseContext is ignored, so a failed release leaves no trace
			// here.
			CryptReleaseContext((UInt64)(*((Int64*)p)), 0u);
		}
	}

	/// <summary>
	/// A ProviderType of 0 is treated as "unknown". The type is looked up by an exact,
	/// case-sensitive match on the provider name against the installed providers, and the
	/// parameters object is mutated in place.
	/// </summary>
	internal static void ResolveProviderType(CspParameters param)
	{
		if (param.ProviderType == 0)
		{
			// The installed providers are enumerated afresh on every call that needs a lookup.
			CspParameters[] providers = KeyContainer.enumProviders();
			for (int i = 0; i < providers.Length; i++)
			{
				// The first provider whose name matches wins. This throws if param.ProviderName is
				// null.
				if (providers[i].ProviderName.Equals(param.ProviderName))
				{
					// Only ProviderType changes. ProviderName and the other fields stay as given.
					param.ProviderType = providers[i].ProviderType;
					return;
				}
			}
			// This is reached only when no installed provider has that name. A non-zero
			// ProviderType never gets here.
			throw new Exception_NotFoundProvider(param.ProviderName);
		}
	}

	/// <summary>
	/// A new CspParameters is built per provider and appended to the list held by the callback's
	/// GCHandle. Returning true continues the enumeration.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe Boolean AddProviderParameters(Functors.FEnumProvFunc* p, String name, UInt32 type)
	{
		CspParameters cspParameters = new CspParameters();
		cspParameters.ProviderName = name;
		cspParameters.ProviderType = (Int32)type;
		// A list must already be attached with SetParameterList. If the handle still has the null
		// target from AllocParameterListHandle, GetParameterList returns null and Add throws
		// NullReferenceException.
		GetParameterList((ParameterListHandle*)p).Add(cspParameters);
		return true;
	}

	/// <summary>
	/// The same CspParameters instance is added, not a copy, so later changes to para show up in
	/// the list.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe Boolean AddContainerParameters(Functors.FEnumContFunc* p, CspParameters para)
	{
		GetParameterList((ParameterListHandle*)p).Add(para);
		return true;
	}

	/// <summary>
	/// A container is kept only if it opens and its key can be fetched. Any exception drops it
	/// silently. The method always returns true, so enumeration continues past failures.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe Boolean TryOpenKeyContainer(Functors.FEnumContOnlyKeyExitFunc* p, CspParameters para)
	{
		KeyContainer keyContainer = null;
		try
		{
			// The provider type is narrowed from Int32 to UInt32 for the native open call.
			keyContainer = KeyContainer.openContainer(para.ProviderName, para.KeyContainerName, (UInt32)para.ProviderType);
			// The key is fetched only to show that it exists. Its value is discarded, and only
			// whether an exception is thrown decides the outcome.
			keyContainer.getKey();
			GetParameterList((ParameterListHandle*)p).Add(para);
		}
		catch (Exception)
		{
		}
		return true;
	}

	/// <summary>
	/// This is a length-then-bytewise comparison. Two empty arrays compare equal, and a null array
	/// throws.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe Boolean KeyBytesEqual(Functors.FFindKeyContFunc* p, Byte[] lhv, Byte[] rhv)
	{
		if (lhv.Length != rhv.Length)
		{
			return false;
		}
		// For example, {1,2,3} against {1,2,4} passes the length test and returns false at index
		// 2, while {1,2} against {1,2,3} fails the length test at once.
		for (int i = 0; i < lhv.Length; i++)
		{
			if (lhv[i] != rhv[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Freeing the handle drops only the handle. The list itself stays alive for as long as other
	/// references to it exist.
	/// </summary>
	internal static unsafe void DestroyProviderEnumerator(Functors.FEnumProvFunc* p)
	{
		FreeParameterListHandle((ParameterListHandle*)p);
	}

	/// <summary>
	/// As with DestroyProviderEnumerator, only the GCHandle is freed. DestroyContainerEnumerator
	/// below does the same.
	/// </summary>
	internal static unsafe void DestroyKeyContainerFilter(Functors.FEnumContOnlyKeyExitFunc* p)
	{
		FreeParameterListHandle((ParameterListHandle*)p);
	}

	internal static unsafe void DestroyContainerEnumerator(Functors.FEnumContFunc* p)
	{
		FreeParameterListHandle((ParameterListHandle*)p);
	}

	/// <summary>
	/// This forwards to ReleaseCharBuffer, which returns the held character buffer.
	/// </summary>
	internal static unsafe void DestroyCharBufferOwner(CharBufferOwner* p)
	{
		ReleaseCharBuffer(p);
	}

	/// <summary>
	/// This is a non-owning read of the wide-character pointer in the first 8 bytes.
	/// </summary>
	internal static unsafe Char* GetCharBuffer(CharBufferOwner* p)
	{
		return (Char*)(*((Int64*)p));
	}

	/// <summary>
	/// The new handle's target is null. SetParameterList must attach a list before any enumeration
	/// callback calls GetParameterList.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe ParameterListHandle* AllocParameterListHandle(ParameterListHandle* p)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*((Int64*)p) = (Int64)handle;
		return p;
	}

	/// <summary>
	/// As in FreeHandle, the slot is zeroed after Free, and each handle must be freed exactly once.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe void FreeParameterListHandle(ParameterListHandle* p)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		gCHandle.Free();
		*((Int64*)p) = 0;
	}

	/// <summary>
	/// Replacing the target keeps the same handle, so every callback sharing this block sees the
	/// new list.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe ParameterListHandle* SetParameterList(ParameterListHandle* p, List<CspParameters> t)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		gCHandle.Target = t;
		return p;
	}

	/// <summary>
	/// The cast throws if the handle's target was never set by SetParameterList or holds another
	/// type.
	/// </summary>
	internal static unsafe List<CspParameters> GetParameterList(ParameterListHandle* p)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		return (List<CspParameters>)gCHandle.Target;
	}

	/// <summary>
	/// This allocates a normal GCHandle over the boxed value. The box is rooted until
	/// FreeValueHandle runs.
	/// </summary>
	internal static unsafe ValueTypeHandle* AllocValueHandle(ValueTypeHandle* p, ValueType t)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(t);
		*((Int64*)p) = (Int64)handle;
		return p;
	}

	/// <summary>
	/// The handle is freed and the slot zeroed, after which the boxed value is no longer rooted by
	/// it.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe void FreeValueHandle(ValueTypeHandle* p)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		gCHandle.Free();
		*((Int64*)p) = 0;
	}

	/// <summary>
	/// This returns the boxed object the handle roots. GetConstValueTarget below does the same
	/// work.
	/// </summary>
	internal static unsafe ValueType GetValueTarget(ValueTypeHandle* p)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		return (ValueType)gCHandle.Target;
	}

	internal static unsafe ValueType GetConstValueTarget(ValueTypeHandle* p)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		return (ValueType)gCHandle.Target;
	}

	/// <summary>
	/// Unlike AllocParameterListHandle, this roots the given CspParameters at once, so no separate
	/// set step is needed.
	/// </summary>
	internal static unsafe ParametersHandle* AllocParametersHandle(ParametersHandle* p, CspParameters t)
	{
		IntPtr handle = (IntPtr)GCHandle.Alloc(t);
		*((Int64*)p) = (Int64)handle;
		return p;
	}

	/// <summary>
	/// The same free-once rule applies as for the other handle blocks: the slot is zeroed after
	/// Free.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe void FreeParametersHandle(ParametersHandle* p)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		gCHandle.Free();
		*((Int64*)p) = 0;
	}

	/// <summary>
	/// This retargets the existing handle. Passing null makes the handle stop rooting the previous
	/// CspParameters.
	/// </summary>
	[DebuggerStepThroughAttribute]
	internal static unsafe ParametersHandle* SetParametersTarget(ParametersHandle* p, CspParameters t)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		gCHandle.Target = t;
		return p;
	}

	/// <summary>
	/// This copies the target of r into p's handle. Both handles then refer to the same
	/// CspParameters instance.
	/// </summary>
	internal static unsafe ParametersHandle* SetParametersTarget(ParametersHandle* p, ParametersHandle* r)
	{
		CspParameters parameters = GetParametersTarget(r);
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		gCHandle.Target = parameters;
		return p;
	}

	/// <summary>
	/// The cast throws InvalidCastException for a target of any other type. A null target returns
	/// null.
	/// </summary>
	internal static unsafe CspParameters GetParametersTarget(ParametersHandle* p)
	{
		GCHandle gCHandle = (GCHandle)(new IntPtr(*((Int64*)p)));
		return (CspParameters)gCHandle.Target;
	}

	/// <summary>
	/// The same pattern as the extension owner applies: the slot is nulled first, then holds the
	/// malloc'ed public key info of the given size.
	/// </summary>
	internal static unsafe PublicKeyInfoOwner* InitializePublicKeyInfoOwner(PublicKeyInfoOwner* p, UInt64 size)
	{
		*((Int64*)p) = 0;
		*((Int64*)p) = (Int64)AllocatePublicKeyInfo(p, size);
		return p;
	}

	/// <summary>
	/// This takes ownership out of the slot, then frees it. The slot is null afterwards, so
	/// destroying twice is harmless.
	/// </summary>
	internal static unsafe void DestroyPublicKeyInfoOwner(PublicKeyInfoOwner* p)
	{
		FreePublicKeyInfo(p, release(p));
	}

	/// <summary>
	/// This is a non-owning read, and the owner still frees the block.
	/// </summary>
	internal static unsafe _CERT_PUBLIC_KEY_INFO* @get(PublicKeyInfoOwner* x)
	{
		return (_CERT_PUBLIC_KEY_INFO*)(*((Int64*)x));
	}

	internal static unsafe _CERT_PUBLIC_KEY_INFO* GetPublicKeyInfo(PublicKeyInfoOwner* p)
	{
		return @get(p);
	}

	/// <summary>
	/// Nulling the slot makes the caller the owner of the returned block.
	/// </summary>
	internal static unsafe _CERT_PUBLIC_KEY_INFO* release(PublicKeyInfoOwner* x)
	{
		_CERT_PUBLIC_KEY_INFO* result = (_CERT_PUBLIC_KEY_INFO*)(*((Int64*)x));
		*((Int64*)x) = 0;
		return result;
	}

	/// <summary>
	/// The block is released with free, so it must come from malloc-family allocation.
	/// </summary>
	internal static unsafe void FreePublicKeyInfo(PublicKeyInfoOwner* r, _CERT_PUBLIC_KEY_INFO* p)
	{
		free(p);
	}

	/// <summary>
	/// These are the wide-character counterparts of the byte and signed-byte pointer helpers above,
	/// and they behave the same way.
	/// </summary>
	internal static unsafe std.random_access_iterator_tag* GetIteratorCategory(std.random_access_iterator_tag* p, Char** r)
	{
		return p;
	}

	internal static unsafe Char* CheckedBase(Char** _It)
	{
		return CheckedBase(_It, default(std._Unchanged_checked_iterator_base_type_tag));
	}

	internal static unsafe std.random_access_iterator_tag* GetIteratorCategoryPair(std.random_access_iterator_tag* p, Char** r, Char** s)
	{
		return p;
	}

	internal static unsafe std._Scalar_ptr_iterator_tag GetPointerCategory(Char** p, Char** r)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	internal static unsafe Char* CheckedBase(Char** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001)
	{
		return (Char*)(*((Int64*)_It));
	}

	/// <summary>
	/// This is the last numbered set of Init methods, with suffix 10, and it writes the same
	/// constants as the earlier sets.
	/// </summary>
	internal static void InitYesValue10()
	{
		yesValue10 = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNoValue10()
	{
		noValue10 = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybeValue10()
	{
		maybeValue10 = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccessValue10()
	{
		noAccessValue10 = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitReadAccessValue10()
	{
		readAccessValue10 = vc_attributes.AccessType.Read;
	}

	internal static void InitWriteAccessValue10()
	{
		writeAccessValue10 = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWriteAccessValue10()
	{
		readWriteAccessValue10 = vc_attributes.AccessType.ReadWrite;
	}

	/// <summary>
	/// Copy construction of the stateless container base writes nothing and returns p.
	/// </summary>
	[SpecialNameAttribute]
	internal static unsafe std._Container_base_aux* ConstructContainerBase(std._Container_base_aux* p, std._Container_base_aux* r)
	{
		return p;
	}

	/// <summary>
	/// This copy constructor writes no bytes and returns p.
	/// </summary>
	[SpecialNameAttribute]
	internal static unsafe std.dc* CopyConstructValue(std.dc* p, std.dc* r)
	{
		return p;
	}

	/// <summary>
	/// The bad_weak_ptr is destroyed by running the base exception destructor on the same address.
	/// </summary>
	internal static unsafe void DestroyBadWeakPtr(std.tr1.bad_weak_ptr* p)
	{
		DestroyException((std.exception*)p);
	}

	/// <summary>
	/// This always returns null, which reports that no custom deleter is present.
	/// </summary>
	internal static unsafe void* GetDeleter(std.tr1._Ref_count_base* p, type_info* r)
	{
		return null;
	}

	/// <summary>
	/// This is the capacity used when an exit list is created. It equals the 32 entries set in
	/// _initatexit_app_domain.
	/// </summary>
	internal static void InitDefaultExitListCapacity()
	{
		defaultExitListCapacity = 32;
	}

	/// <summary>
	/// As with DestroyBadWeakPtr, only the base exception destructor runs.
	/// </summary>
	internal static unsafe void DestroyBadFunctionCall(std.tr1.bad_function_call* p)
	{
		DestroyException((std.exception*)p);
	}
}
