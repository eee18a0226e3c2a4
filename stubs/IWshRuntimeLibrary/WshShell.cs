// Stand-in for the Windows Script Host COM shell IWshRuntimeLibrary: CreateShortcut reads an
// existing shortcut file or starts a new one; Save writes target, arguments, icon and description
// as a desktop entry that CreateShortcut reads back.
using System;
using System.Collections.Generic;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string IconLocation { get; set; }
        string Description { get; set; }
        void Save();
    }

    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private const string Target = "X-TargetPath=", Args = "X-Arguments=", Icon = "Icon=", Comment = "Comment=";

        private readonly string m_path;

        public WshShortcut(string path)
        {
            m_path = path;
            TargetPath = Arguments = IconLocation = Description = "";
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.StartsWith(Target))
                    TargetPath = line.Substring(Target.Length);
                else if (line.StartsWith(Args))
                    Arguments = line.Substring(Args.Length);
                else if (line.StartsWith(Icon))
                    IconLocation = line.Substring(Icon.Length);
                else if (line.StartsWith(Comment))
                    Description = line.Substring(Comment.Length);
            }
        }

        public string TargetPath { get; set; }
        public string Arguments { get; set; }
        public string IconLocation { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Save writes a plain text file that only this stub's CreateShortcut reads back, whereas
        /// the Windows Script Host version writes a binary shell link (.lnk) file.
        /// </summary>
        public void Save()
        {
            List<string> lines = new List<string>();
            lines.Add("[Desktop Entry]");
            lines.Add("Type=Application");
            lines.Add("Name=" + Path.GetFileNameWithoutExtension(m_path));
            lines.Add(Comment + Description);
            lines.Add("Exec=mono \"" + TargetPath + "\" " + Arguments);
            lines.Add(Icon + IconLocation);
            lines.Add(Target + TargetPath);
            lines.Add(Args + Arguments);
            File.WriteAllLines(m_path, lines.ToArray());
        }
    }
}
