/*
 * Defines the library's exception types, all derived from Exception_Base so callers can catch them
 * together. The subclasses either format Japanese messages from provider and container names or
 * take the system text for a Win32 error code. KeyContainer catches Exception_NoKey to fall back
 * from one key type to another.
 */
using System;
using System.ComponentModel;

namespace Talterio.CapiLib
{
	/// <summary>
	/// Exception
	/// </summary>
	public class Exception_Base : Exception
	{

		 /// <summary>
		 /// new string(Char*) copies characters up to the first null, so msg must point to a
		 /// null-terminated UTF-16 buffer.
		 /// </summary>
		 unsafe public Exception_Base(Char* msg)
			:base(new string(msg))
		{

		}
		public Exception_Base(String msg):
			 base(msg)
		{

		}
	}

	/// <summary>
	/// System上にプロバイダが見つからない
	/// </summary>
	public class Exception_NotFoundProvider : Exception_Base
	{
		
		public Exception_NotFoundProvider(String provName):
			base(String.Format("CSP({0})は見つかりませんでした", provName))
		{

		}
	}
	/// <summary>
	/// キーコンテナが見つからない
	/// </summary>
	public class Exception_NotFoundKeyContainer : Exception_Base
	{
		
		public Exception_NotFoundKeyContainer(String provName, String containerName):
			base(String.Format("CSP({0})にキーコンテナ({1})は見つかりませんでした", provName, containerName))
		{

		}
	}
	/// <summary>
	/// 既にキーコンテナが存在している
	/// </summary>
	public class Exception_KeyContainerAlreadyExists : Exception_Base
	{
		
		public Exception_KeyContainerAlreadyExists(String provName, String containerName):
			base(String.Format("CSP({0})にはキーコンテナ({1})が既に存在します", provName, containerName))
		{

		}
	}
	/// <summary>
	/// キーコンテナに鍵がない
	/// </summary>
	public class Exception_NoKey : Exception_Base
	{
		
		public Exception_NoKey(String provName, String containerName):
			base(String.Format("CSP({0})のキーコンテナ({1})には鍵がありません", provName, containerName))
		{

		}
	}
	public class Exception_Win32Exception : Exception_Base
	{
		
		/// <summary>
		/// The unchecked cast keeps the bit pattern, so codes with the high bit set become negative
		/// Int32 values before the message lookup.
		/// </summary>
		public Exception_Win32Exception(UInt32 err):
			base(new System.ComponentModel.Win32Exception((Int32)err).Message)
		{

		}
	}
}
