/*
 * Holds the settings written into a package (its type, format version and whether compression is
 * on) and formats them as one Japanese-labelled line for trace output.
 */
using ObnoDex.Pack;


namespace ObnoDex.Pack
{
    /// <summary>
    /// パッケージ用のパラメータ
    /// </summary>
    public class PackageParam
    {
        public PackageType packageType;
        /// <summary>
        /// New instances carry the current format version from Const.FILE_VERSION. Readers of older
        /// packages overwrite it.
        /// </summary>
        public int fileVersion = Const.FILE_VERSION;
        public bool compressionOn = true;

        public PackageParam()
        {
            compressionOn = true;
        }

        public PackageParam(bool compressionOn)
        {
            this.compressionOn = compressionOn;
        }

        public string getConfigDisplayString()
        {
            return "タイプ=" + packageType.ToString() +
                ", バージョン=" + fileVersion + ", 圧縮=" + compressionOn;
        }


    }
}
