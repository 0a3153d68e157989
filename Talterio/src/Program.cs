/*
 * Reads the command line with CmdArgs and creates MainForm for the chosen config set. With no file
 * arguments the form runs as the interactive window; otherwise the files are passed straight to
 * doArchiveOrExpand in batch mode. Any exception that escapes is shown with MsgBox.reportException
 * and no parent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Talterio.Properties;

namespace Talterio
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            try
            {
                Trace.WriteLine(Application.ProductName + "[" + Application
                    .ProductVersion + "]を開始します。", typeof(Program).Name);
                CmdArgs ca = new CmdArgs();

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                MainForm f = new MainForm(ca.getConfigSetName());
                // Any argument that is not a recognised /configset switch counts as a file, so
                // even an unknown switch selects batch mode.
                if (ca.getFiles().Count == 0)
                {
                    Trace.WriteLine("インタラクティブモードで起動します。", typeof(Program).Name);
                    Application.Run(f);
                }
                else
                {
                    Trace.WriteLine("バッチモードで起動します。", typeof(Program).Name);
                    f.doArchiveOrExpand(ca.getFiles().ToArray(), true);
                }

                Trace.WriteLine(Application.ProductName + "を終了します。", typeof(Program).Name);

            }
            catch (Exception ex)
            {
                MsgBox.reportException(null, ex);
            }
        }
    }

    /// <summary>
    /// Parses the arguments, skipping index 0, which holds the program path. "/configset=name" is
    /// kept only when name is listed in Settings.Default.ConfigSetNames; otherwise configSet stays
    /// empty.
    /// </summary>
    class CmdArgs
    {
        private List<string> files;
        private string configSet;
        public CmdArgs()
        {
            files = new List<string>();
            configSet = "";

            string[] args = Environment.GetCommandLineArgs();
            for (int i = 1; i < args.Length; i++)
            {
                string arg = args[i];
                if(arg.IndexOf("/configset=") == 0)
                {
                    // The prefix already contains '=', so kv always has at least two parts. For
                    // example, /configset="fast" gives kv[1] = "\"fast\"", which the Trim turns
                    // into fast; "/configset=a=b" keeps only a.
                    string[] kv = arg.Split('=');
                    if(kv.Length >= 1)
                    {
                        string conf = kv[1].Trim('"');
                        if (Settings.Default.ConfigSetNames != null &&
                            Settings.Default.ConfigSetNames.Contains(conf))
                        {
                            this.configSet = conf;
                        }
                    }
                }else{
                    this.files.Add(arg);
                }
            }
        }

        public List<string> getFiles()
        {
            return files;
        }

        public string getConfigSetName()
        {
            return configSet;
        }
    }
}
