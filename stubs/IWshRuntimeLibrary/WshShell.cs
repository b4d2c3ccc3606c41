// Stand-in for the Windows Script Host object model (wshom.ocx, "IWshRuntimeLibrary"), a COM server of
// Windows. It holds only what MineVo's file-management scoring calls: WshShellClass.CreateShortcut, which
// reads an existing shortcut (.lnk) file in the Shell Link binary format (header, LinkTargetIDList,
// LinkInfo) and gives its target path, window style and hot key. As with WSH, a missing file gives an
// empty shortcut (no target, normal window, no hot key); so does a file that is not a shell link.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; }
        int WindowStyle { get; }
        string Hotkey { get; }
    }

    public class WshShellClass
    {
        /// <summary>
        /// Opens the shortcut at PathLink; when there is none, the shortcut is new and empty.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            WshShortcut shortcut = new WshShortcut();
            if (File.Exists(PathLink))
            {
                shortcut.Load(File.ReadAllBytes(PathLink));
            }
            return shortcut;
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        static readonly Guid LinkClsid = new Guid("00021401-0000-0000-C000-000000000046");

        public string TargetPath { get; private set; } = "";
        public int WindowStyle { get; private set; } = 1;
        public string Hotkey { get; private set; } = "";

        /// <summary>
        /// Reads the Shell Link header (76 bytes), skips the LinkTargetIDList and takes the
        /// target from LinkInfo: local base path + common path suffix, or net name + suffix.
        /// </summary>
        internal void Load(byte[] data)
        {
            if (data.Length < 76 || BitConverter.ToInt32(data, 0) != 0x4C)
            {
                return;
            }
            byte[] clsid = new byte[16];
            Array.Copy(data, 4, clsid, 0, 16);
            if (new Guid(clsid) != LinkClsid)
            {
                return;
            }
            int flags = BitConverter.ToInt32(data, 20);
            // SW_SHOWNORMAL, SW_SHOWMAXIMIZED, SW_SHOWMINNOACTIVE; any other value means normal.
            int showCommand = BitConverter.ToInt32(data, 60);
            WindowStyle = (showCommand == 3 || showCommand == 7) ? showCommand : 1;
            Hotkey = HotkeyText(data[64], data[65]);

            int pos = 76;
            if ((flags & 0x1) != 0)
            {
                pos += 2 + BitConverter.ToUInt16(data, pos);
            }
            if ((flags & 0x2) != 0)
            {
                TargetPath = LinkInfoPath(data, pos);
            }
        }

        static string LinkInfoPath(byte[] data, int start)
        {
            int headerSize = BitConverter.ToInt32(data, start + 4);
            int infoFlags = BitConverter.ToInt32(data, start + 8);
            bool unicode = headerSize >= 0x24;
            string suffix = unicode ? UnicodeAt(data, start + BitConverter.ToInt32(data, start + 32))
                                    : AnsiAt(data, start + BitConverter.ToInt32(data, start + 24));
            if ((infoFlags & 0x1) != 0)
            {
                string basePath = unicode ? UnicodeAt(data, start + BitConverter.ToInt32(data, start + 28))
                                          : AnsiAt(data, start + BitConverter.ToInt32(data, start + 16));
                return basePath + suffix;
            }
            if ((infoFlags & 0x2) != 0)
            {
                // CommonNetworkRelativeLink: NetNameOffset at 8, its Unicode form at 20 when
                // NetNameOffset is past the 20-byte base part.
                int net = start + BitConverter.ToInt32(data, start + 20);
                int netNameOffset = BitConverter.ToInt32(data, net + 8);
                string netName = netNameOffset > 0x14 ? UnicodeAt(data, net + BitConverter.ToInt32(data, net + 20))
                                                      : AnsiAt(data, net + netNameOffset);
                return suffix.Length > 0 ? netName + "\\" + suffix : netName;
            }
            return "";
        }

        /// <summary>
        /// WSH's form: the modifiers in the order Alt, Ctrl, Shift, Ext, then the key, e.g.
        /// "Alt+Ctrl+T"; "" when no hot key is set.
        /// </summary>
        static string HotkeyText(byte key, byte modifiers)
        {
            if (key == 0)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            if ((modifiers & 0x04) != 0) sb.Append("Alt+");
            if ((modifiers & 0x02) != 0) sb.Append("Ctrl+");
            if ((modifiers & 0x01) != 0) sb.Append("Shift+");
            if ((modifiers & 0x08) != 0) sb.Append("Ext+");
            if ((key >= 0x30 && key <= 0x39) || (key >= 0x41 && key <= 0x5A))
            {
                sb.Append((char)key);
            }
            else if (key >= 0x70 && key <= 0x87)
            {
                sb.Append("F" + (key - 0x6F));
            }
            else
            {
                sb.Append(key);
            }
            return sb.ToString();
        }

        static string AnsiAt(byte[] data, int pos)
        {
            int end = pos;
            while (end < data.Length && data[end] != 0) end++;
            return Encoding.Default.GetString(data, pos, end - pos);
        }

        static string UnicodeAt(byte[] data, int pos)
        {
            int end = pos;
            while (end + 1 < data.Length && (data[end] != 0 || data[end + 1] != 0)) end += 2;
            return Encoding.Unicode.GetString(data, pos, end - pos);
        }
    }
}
