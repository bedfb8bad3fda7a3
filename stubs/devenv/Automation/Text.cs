// Stands in for Visual Studio's automation model (EnvDTE): the text of a project file, its TextDocument and the edit points on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EnvDTE;

namespace Devenv.Automation
{
    /// <summary>The text of one file. The file on disk is the truth: every edit is written at once.</summary>
    class Buf
    {
        public string Path;
        readonly List<Pt> points = new List<Pt>();

        public Buf(string path) { Path = path; }

        public string Text { get { return File.Exists(Path) ? File.ReadAllText(Path).Replace("\r\n", "\n") : ""; } }

        /// <summary>A point that stays on its text while the text around it changes.</summary>
        public Pt Point(int off) { var p = new Pt(this, Math.Min(off, Text.Length)); points.Add(p); return p; }

        /// <summary>Replaces del characters at 'at' by ins. Points behind the change follow it; the acting point ends after ins.</summary>
        public void Edit(int at, int del, string ins, Pt actor = null)
        {
            File.WriteAllText(Path, Text.Remove(at, del).Insert(at, ins));
            foreach (Pt p in points)
                if (p == actor || p.Off > at && p.Off <= at + del) p.Off = at + ins.Length;
                else if (p.Off > at + del) p.Off += ins.Length - del;
        }

        public int LineStart(int off) { return off <= 0 ? 0 : Text.LastIndexOf('\n', off - 1) + 1; }
        public int LineEnd(int off) { string t = Text; int i = t.IndexOf('\n', Math.Min(off, t.Length)); return i < 0 ? t.Length : i; }
        public string LineText(int off) { int s = LineStart(off); return Text.Substring(s, LineEnd(off) - s); }
        public int LineOf(int off) { return Text.Take(off).Count(c => c == '\n') + 1; }

        /// <summary>Start of the line after the one at off (a line end is added to a last line without one).</summary>
        public int NextLine(int off) { int e = LineEnd(off); if (e == Text.Length) Edit(e, 0, "\n"); return e + 1; }
    }

    /// <summary>TextPoint / EditPoint / EditPoint2 on a file's text.</summary>
    class Pt : Model
    {
        readonly Buf b;
        public int Off;

        public Pt(Buf b, int off) : base(typeof(EnvDTE80.EditPoint2)) { this.b = b; Off = off; }

        int Col { get { return Off - b.LineStart(Off); } }
        int To(object pointOrCount) { return pointOrCount is Pt ? ((Pt)pointOrCount).Off : Math.Max(0, Math.Min(b.Text.Length, Off + Convert.ToInt32(pointOrCount))); }

        public Pt CreateEditPoint() { return b.Point(Off); }
        public int get_Line() { return b.LineOf(Off); }
        public void StartOfLine() { Off = b.LineStart(Off); }
        public void EndOfLine() { Off = b.LineEnd(Off); }

        public void LineDown(int count)
        {
            int col = Col;
            while (count-- > 0 && b.LineEnd(Off) < b.Text.Length) Off = b.LineEnd(Off) + 1;
            Off = Math.Min(b.LineStart(Off) + col, b.LineEnd(Off));
        }

        public void LineUp(int count)
        {
            int col = Col;
            while (count-- > 0 && b.LineStart(Off) > 0) Off = b.LineStart(b.LineStart(Off) - 1);
            Off = Math.Min(b.LineStart(Off) + col, b.LineEnd(Off));
        }

        public void Insert(string text) { b.Edit(Off, 0, text.Replace("\r\n", "\n"), this); }
        public void InsertNewLine(int count) { Insert(new string('\n', count)); }
        public void Delete(object pointOrCount) { int to = To(pointOrCount); b.Edit(Math.Min(Off, to), Math.Abs(to - Off), "", this); }
        public string GetText(object pointOrCount) { int to = To(pointOrCount); return b.Text.Substring(Math.Min(Off, to), Math.Abs(to - Off)); }

        /// <summary>Indents the lines from this point's to the given point's by count levels of 4 spaces.</summary>
        public void Indent(Pt point, int count)
        {
            int a = get_Line(), z = point == null ? a : point.get_Line();
            for (int l = Math.Min(a, z); l <= Math.Max(a, z); l++)
            {
                int s = 0;
                for (int i = 1; i < l; i++) s = b.LineEnd(s) + 1;
                b.Edit(s, 0, new string(' ', 4 * count), Off == s ? this : null);
            }
        }

        /// <summary>Searches from this point to the end of the text; on a match this point moves to its start and endPoint to its end.</summary>
        public bool FindPattern(string pattern, int vsFindOptionsValue, ref Pt endPoint, ref object tags)
        {
            bool matchCase = (vsFindOptionsValue & (int)vsFindOptions.vsFindOptionsMatchCase) != 0;
            string t = b.Text;
            int i = t.IndexOf(pattern, Math.Min(Off, t.Length), matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            if (i < 0)
                return false;
            Off = i;
            endPoint = b.Point(i + pattern.Length);
            return true;
        }
    }

    /// <summary>TextDocument of an open project file.</summary>
    class TDoc : Model
    {
        readonly Buf b;

        public TDoc(Buf b) : base(typeof(TextDocument)) { this.b = b; }

        public Pt get_StartPoint() { return b.Point(0); }
    }
}
