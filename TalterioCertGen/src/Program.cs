/*
 * Entry point that relaunches the same assembly in a second application domain whose private
 * probing path matches the process bitness, and only in that domain opens MainForm.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace Talterio.CertGen
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイント。
        /// </summary>
        [STAThread]
        static void Main()
        {
            try 
            {
                AppDomain defaultAppDomain = AppDomain.CurrentDomain;

                // In the default domain the code only sets up and starts the new domain; the form
                // runs on the second pass, where this check is false.
                if (defaultAppDomain.IsDefaultAppDomain())
                {
                    // もし、ドメイン普通に作ってしまうと、プライベートパスの設定をし忘れてしまう。
                    // この場合、既定のapp.configが使われてしまい、共通ディレクトリ以下のdllを
                    // 参照してしまうことがある。デッドロック回避のためにドメインの作成時に、
                    // 適切なプライベートパスを指定する。
                    AppDomainSetup appDomainSetup = defaultAppDomain.SetupInformation;
                    // A 4-byte pointer means a 32-bit process, so assemblies are probed under x86;
                    // otherwise under x64.
                    if (IntPtr.Size == 4)
                    {
                        appDomainSetup.PrivateBinPath = "x86";
                    }
                    else
                    {
                        appDomainSetup.PrivateBinPath = "x64";
                    }
                    
                    //新しいドメインを作って 
                    AppDomain domain = AppDomain.CreateDomain("NewDomain",
                                                                defaultAppDomain.Evidence,
                                                                appDomainSetup);
                    
                    // 作成したドメインでメイン関数実行
                    domain.ExecuteAssembly(Assembly.GetExecutingAssembly().Location);
                }
                else
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // Blocks until the main form closes.
                    Application.Run(new MainForm());
                }
            }
            catch (Exception e)
            {
                // A null owner is passed because no form may exist when the failure happens.
                MsgBox.reportException(null, e);
            }
        }

    }
}
