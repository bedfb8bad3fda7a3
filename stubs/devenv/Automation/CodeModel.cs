// Stands in for Visual Studio's automation model (EnvDTE): the C# code model of a project file, writing what it adds as Visual Studio lays it out.
using System;
using System.Collections.Generic;
using System.Linq;
using EnvDTE;
using EnvDTE80;

namespace Devenv.Automation
{
    /// <summary>FileCodeModel2: usings at the top, then the namespaces.</summary>
    class Fcm : Model
    {
        readonly Buf b;

        public Fcm(Buf b) : base(typeof(FileCodeModel2)) { this.b = b; }

        /// <summary>Adds the using after the last one at the top of the file.</summary>
        public CodeImport AddImport(string name, object position, string alias)
        {
            int last = -1, off = 0;
            foreach (string line in b.Text.Split('\n'))
            {
                string l = line.Trim();
                if (l.StartsWith("using ")) last = off;
                else if (l != "" && !l.StartsWith("//")) break;
                off += line.Length + 1;
            }
            b.Edit(last < 0 ? 0 : b.NextLine(last), 0, "using " + (string.IsNullOrEmpty(alias) ? "" : alias + " = ") + name + ";\n");
            return null;
        }

        /// <summary>Adds the namespace at the end of the file, after a blank line.</summary>
        public Ns AddNamespace(string name, object position)
        {
            string t = b.Text, pre = t == "" || t.EndsWith("\n\n") ? "" : t.EndsWith("\n") ? "\n" : "\n\n";
            b.Edit(t.Length, 0, pre + "namespace " + name + "\n{\n}\n");
            return new Ns(b, b.Point(t.Length + pre.Length), name);
        }
    }

    /// <summary>A code element: its header line starts at At; its members go between its braces, one level (4 spaces) deeper.</summary>
    abstract class El : Model
    {
        static readonly Dictionary<vsCMAccess, string> access = new Dictionary<vsCMAccess, string> {
            { vsCMAccess.vsCMAccessPublic, "public " }, { vsCMAccess.vsCMAccessPrivate, "private " }, { vsCMAccess.vsCMAccessProtected, "protected " },
            { vsCMAccess.vsCMAccessProject, "internal " }, { vsCMAccess.vsCMAccessProjectOrProtected, "protected internal " } };

        protected readonly Buf b;
        protected readonly Pt At;
        protected readonly string Name, Ind;

        protected El(Buf b, Pt at, string name, Type type) : base(type) { this.b = b; At = at; Name = name; Ind = new string(' ', at.Off - b.LineStart(at.Off)); }

        protected static string Acc(vsCMAccess a) { string s; return access.TryGetValue(a, out s) ? s : ""; }

        public string get_Name() { return Name; }
        public virtual Pt GetStartPoint(vsCMPart part) { return b.Point(At.Off); }

        /// <summary>Sets the comment lines right above the element.</summary>
        public void set_Comment(string comment)
        {
            int h = b.LineStart(At.Off), s = h;
            while (s > 0 && b.LineText(s - 1).Trim().StartsWith("//") && !b.LineText(s - 1).Trim().StartsWith("///")) s = b.LineStart(s - 1);
            b.Edit(s, h - s, string.Concat(comment.Replace("\r", "").Split('\n').Select(l => Ind + "// " + l + "\n")));
        }

        /// <summary>Adds a member before the closing brace (after a blank line when others precede it); returns its header's start.</summary>
        protected Pt AddMember(string header, string body)
        {
            string t = b.Text, ind = Ind + "    ";
            int depth = 0, i = t.IndexOf('{', At.Off);
            for (; i < t.Length; i++)
                if (t[i] == '{') depth++;
                else if (t[i] == '}' && --depth == 0) break;
            int at = b.LineStart(i);
            string blank = b.LineText(at - 1).Trim() == "{" ? "" : "\n";
            b.Edit(at, 0, blank + ind + header + "\n" + ind + "{\n" + body + ind + "}\n");
            return b.Point(at + blank.Length + ind.Length);
        }
    }

    class Ns : El
    {
        public Ns(Buf b, Pt at, string name) : base(b, at, name, typeof(CodeNamespace)) { }

        public Cls AddClass(string name, object position, object bases, object implementedInterfaces, vsCMAccess access)
        {
            return new Cls(b, AddMember(Acc(access) + "class " + name, ""), name);
        }
    }

    class Cls : El
    {
        public Cls(Buf b, Pt at, string name) : base(b, at, name, typeof(CodeClass2)) { }

        public CodeElement AddBase(object @base, object position)
        {
            b.Edit(b.LineEnd(At.Off), 0, (b.LineText(At.Off).Contains(" : ") ? ", " : " : ") + @base);
            return null;
        }

        public CodeAttribute AddAttribute(string name, string value, object position)
        {
            b.Edit(b.LineStart(At.Off), 0, Ind + "[" + name + (string.IsNullOrEmpty(value) ? "" : "(" + value + ")") + "]\n");
            return null;
        }

        /// <summary>Adds a constructor <c>public X()</c> or a method <c>public T Name()</c> with an empty body.</summary>
        public Fn AddFunction(string name, vsCMFunction kind, object type, object position, vsCMAccess access, object location)
        {
            string acc = Acc(access);
            return new Fn(b, AddMember(acc + (kind == vsCMFunction.vsCMFunctionConstructor ? "" : type + " ") + name + "()", "\n"), name, acc);
        }
    }

    class Fn : El
    {
        readonly string acc;

        public Fn(Buf b, Pt at, string name, string acc) : base(b, at, name, typeof(CodeFunction2)) { this.acc = acc; }

        /// <summary>The body starts on the line after its opening brace.</summary>
        public override Pt GetStartPoint(vsCMPart part)
        {
            return part == vsCMPart.vsCMPartBody ? b.Point(b.LineEnd(b.Text.IndexOf('{', At.Off)) + 1) : base.GetStartPoint(part);
        }

        public Par AddParameter(string name, object type, object position)
        {
            string t = b.Text, p;
            int open = t.IndexOf('(', At.Off), close = t.IndexOf(')', open);
            b.Edit(close, 0, p = (close > open + 1 ? ", " : "") + type + " " + name);
            return new Par(b.Point(close + p.Length), name);
        }

        public void set_OverrideKind(vsCMOverrideKind kind)
        {
            if (kind != vsCMOverrideKind.vsCMOverrideKindNone)
                b.Edit(At.Off + acc.Length, 0, kind.ToString().Substring("vsCMOverrideKind".Length).ToLower() + " ");
        }
    }

    class Par : Model
    {
        readonly Pt end;
        readonly string name;

        public Par(Pt end, string name) : base(typeof(CodeParameter)) { this.end = end; this.name = name; }

        public string get_Name() { return name; }
        public Pt get_EndPoint() { return end.CreateEditPoint(); }
    }
}
