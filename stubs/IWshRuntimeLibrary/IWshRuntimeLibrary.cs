// Stands in for IWshRuntimeLibrary, the Windows Script Host Object Model (wshom.ocx COM library),
// which is not on these machines. Only what Talterio calls: WshShellClass, IWshShell.CreateShortcut
// and IWshShortcut's TargetPath, Arguments, IconLocation, Description and Save. Save writes a shell
// link (.lnk) file as MS-SHLLINK describes: header, LinkInfo with the target as local base path,
// then the description, arguments and icon location as Unicode strings.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShell
    {
        object CreateShortcut(string PathLink);
    }

    public interface IWshShortcut
    {
        string FullName { get; }
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string IconLocation { get; set; }
        string Description { get; set; }
        void Save();
    }

    public class WshShellClass : IWshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    class WshShortcut : IWshShortcut
    {
        public WshShortcut(string path) { FullName = path; }
        public string FullName { get; private set; }
        public string TargetPath { get; set; }
        public string Arguments { get; set; }
        public string IconLocation { get; set; }
        public string Description { get; set; }

        public void Save()
        {
            // IconLocation is "path,index"
            string iconPath = IconLocation ?? "";
            int iconIndex = 0;
            int comma = iconPath.LastIndexOf(',');
            if (comma >= 0 && int.TryParse(iconPath.Substring(comma + 1), out iconIndex)) {
                iconPath = iconPath.Substring(0, comma);
            }
            const uint HasLinkInfo = 0x2, HasName = 0x4, HasArguments = 0x20, HasIconLocation = 0x40, IsUnicode = 0x80;
            uint flags = HasLinkInfo | IsUnicode
                | (string.IsNullOrEmpty(Description) ? 0 : HasName)
                | (string.IsNullOrEmpty(Arguments) ? 0 : HasArguments)
                | (iconPath == "" ? 0 : HasIconLocation);

            using (BinaryWriter w = new BinaryWriter(File.Create(FullName))) {
                // ShellLinkHeader
                w.Write(0x4C);
                w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                w.Write(flags);
                w.Write(0x80);              // FILE_ATTRIBUTE_NORMAL
                w.Write(new byte[24]);      // creation, access, write times
                w.Write(0);                 // file size
                w.Write(iconIndex);
                w.Write(1);                 // SW_SHOWNORMAL
                w.Write((short)0);          // hot key
                w.Write(new byte[10]);      // reserved

                // LinkInfo: VolumeID (fixed drive, empty label) and LocalBasePath
                byte[] basePath = Encoding.Default.GetBytes((TargetPath ?? "") + "\0");
                int volumeIdSize = 0x11;
                w.Write(0x1C + volumeIdSize + basePath.Length + 1);   // LinkInfoSize
                w.Write(0x1C);              // LinkInfoHeaderSize
                w.Write(1);                 // VolumeIDAndLocalBasePath
                w.Write(0x1C);              // VolumeIDOffset
                w.Write(0x1C + volumeIdSize);   // LocalBasePathOffset
                w.Write(0);                 // CommonNetworkRelativeLinkOffset
                w.Write(0x1C + volumeIdSize + basePath.Length);   // CommonPathSuffixOffset
                w.Write(volumeIdSize);
                w.Write(3);                 // DRIVE_FIXED
                w.Write(0);                 // serial number
                w.Write(0x10);              // VolumeLabelOffset
                w.Write((byte)0);           // empty label
                w.Write(basePath);
                w.Write((byte)0);           // empty CommonPathSuffix

                // StringData in the order NAME, ARGUMENTS, ICON_LOCATION
                foreach (string s in new string[] { Description, Arguments, iconPath }) {
                    if (!string.IsNullOrEmpty(s)) {
                        w.Write((ushort)s.Length);
                        w.Write(Encoding.Unicode.GetBytes(s));
                    }
                }
                w.Write(0);                 // TerminalBlock
            }
        }
    }
}
