/*
 * Defines the progress stages, the key algorithm choices and the callback contract through which
 * extraction checks for cancellation, reports progress and asks about retries, overwrites and the
 * password.
 */
namespace ObnoDex
{
  public enum ProgressStatus
  {
    Initialize,
    KeyGenerate,
    KeyRestore,
    PackageInit,
    Terminate
  }

  public enum ProtectionKeyAlgorithm
  {
    AesManaged, AesCsp, TripleDesCsp
  }

  public interface CallBackInterface
  {
    bool isCancelled();
    void reportProgress(ProgressStatus status);
    /// <summary>
    /// PackageExpander passes current as a zero-based index.
    /// </summary>
    void reportProgress(string filename, int current, int total);

    // ファイルやディレクトリを作成できなかった時の挙動
    AskRetryResult askRetry(string fileOrDir, string msg);

    // ファイルを上書きしようとしたとき、またはディレクトリを削除しようとしたとき
    AskOverwriteResult askOverWrite(string fileOrDir);

    string getPassword();
  }

  public enum AskOverwriteResult
  {
    Overwrite, Skip, Cancell
  }

  public enum AskRetryResult
  {
    Retry, Skip, Cancell
  }
}
