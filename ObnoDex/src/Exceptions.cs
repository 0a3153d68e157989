/*
 * Defines the application's exception types, all derived from Exception_ObnoDexBase so callers can
 * catch them as one family. Each constructor builds a fixed user-facing message, mostly by joining
 * a prefix with the detail it is given. A few also keep that detail in a public field for callers
 * that act on it, such as the reason for a failed key restore or the package version.
 */
using System;
using System.ComponentModel;

using ObnoDex.Pack;

namespace ObnoDex
{
    public class Exception_ObnoDexBase : Exception
    {
        public Exception_ObnoDexBase(string msg)
            : base(msg)
        {
        }
    }
    public class Exception_Unknown : Exception_ObnoDexBase
    {
        public Exception_Unknown(string msg)
            : base("未知のエラーが発生しました。" + msg)
        {
        }
    }
    public class Exception_FailKeyRestore : Exception_ObnoDexBase
    {
        /// <summary>
        /// Why a key restore failed; the reason selects the detail line of the message through
        /// getReasonStr.
        /// </summary>
        public enum Reason
        {
            Unknown,
            ExceptionRaised,
            NoKey,
        };
        public Reason reason;

        public Exception_FailKeyRestore(Reason r)
            : base("鍵の復元に失敗しました。パスワードが間違っているか、保管鍵が見つかりません。\r\n"
            +"詳細:"+Exception_FailKeyRestore.getReasonStr(r))
        {
            this.reason = r;
        }
        /// <summary>
        /// Wrapping another exception always records ExceptionRaised and uses that exception's
        /// Message as the detail. The inner exception itself is not kept.
        /// </summary>
        public Exception_FailKeyRestore(Exception ex)
            : base("鍵の復元に失敗しました。パスワードが間違っているか、保管鍵が見つかりません。\r\n"
            + "詳細:" + ex.Message)
        {
            this.reason = Reason.ExceptionRaised;
        }
        /// <summary>
        /// Unknown, and any value outside the enum, fall through to the default text.
        /// </summary>
        public static string getReasonStr(Reason r)
        {
            switch (r)
            {
                case Reason.ExceptionRaised:
                    return "例外が発生しました。";
                case Reason.NoKey:
                    return "保管鍵がありませんでした。";
                default:
                    return "原因不明です。";
            }
        }
    }
    /// <summary>
    /// 保管鍵のエクセプション
    /// </summary>
    public class Exception_NoWrapKey : Exception_ObnoDexBase
    {
        public Exception_NoWrapKey()
            : base("保管鍵がありません")
        {
        }
    }
    /// <summary>
    /// ユーザが処理を中止したときのエクセプションです。
    /// </summary>
    public class Exception_Cancelled : Exception_ObnoDexBase
    {
        public Exception_Cancelled()
            : base("処理を中止しました")
        {
        }
    }
    /// <summary>
    /// パッケージ内にパスが見つからなかったときのエクセプションです。
    /// </summary>
    public class Exception_BadContentPath : Exception_ObnoDexBase
    {
        public Exception_BadContentPath(string path)
            : base("パッケージ内に" + path + "は見つかりませんでした")
        {
        }
    }
    /// <summary>
    /// Win32APIエラー例外。
    /// </summary>
    public class Exception_Win32Exception : Exception_ObnoDexBase
    {
        /// <summary>
        /// The parameterless Win32Exception reads the last Win32 error code, so this must be
        /// constructed right after the failing API call, before another call can overwrite that
        /// code.
        /// </summary>
        public Exception_Win32Exception()
            : base((new Win32Exception()).Message)
        {
        }
        /// <summary>
        /// Takes an explicit Win32 error code and uses the system message for it.
        /// </summary>
        public Exception_Win32Exception(int err)
            : base((new Win32Exception(err)).Message)
        {
        }
    }
    /// <summary>
    /// CSPが見つからない場合のエクセプション。
    /// </summary>
    public class Exception_NotFoundCsp : Exception_ObnoDexBase
    {
        public Exception_NotFoundCsp(string prov)
            : base("CSP(" + prov + ")は見つかりませんでした")
        {
        }
    }
    /// <summary>
    /// キーコンテナが見つからない場合のエクセプション。
    /// </summary>
    public class Exception_NotFoundKeyContainer : Exception_ObnoDexBase
    {
        public Exception_NotFoundKeyContainer(string cont)
            : base("キーコンテナ(" + cont + ")は見つかりませんでした")
        {
        }
    }
    public class Exception_PropertyKeyAlreadyExist : Exception_ObnoDexBase
    {
        public Exception_PropertyKeyAlreadyExist(EnvelopedKey.Type key)
            : base("プロパティキー(" + key.ToString() + ")は既に存在します")
        {
        }
    }
    public class Exception_PropertyKeyNotFound : Exception_ObnoDexBase
    {
        public Exception_PropertyKeyNotFound(EnvelopedKeyProperty.Key key)
            : base("プロパティキー(" + key.ToString() + ")は見つかりませんでした")
        {
        }
    }
    public class Exception_NotSupporttedAlgorithm : Exception_ObnoDexBase
    {
        public Exception_NotSupporttedAlgorithm(string name)
            : base("アルゴリズム" + name + "はサポートしていません")
        {
        }
    }
    public class Exception_NotSupporttedPackageVersion : Exception_ObnoDexBase
    {
        /// <summary>
        /// PackageReader reads this field when opening a package to decide whether an older reader
        /// can take over; for example, ver 1 selects the V1 reader.
        /// </summary>
        public int ver;
        public Exception_NotSupporttedPackageVersion(int ver)
            : base("このバージョン(" + ver + ")の暗号書庫はサポートしていません")
        {
            this.ver = ver;
        }
    }
}
