// Stands in for Visual Studio's automation model (EnvDTE): the IDE over one solution on disk, its project, items, references and events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using EnvDTE;
using EnvDTE80;

namespace Devenv.Automation
{
    /// <summary>Opens a solution <c>&lt;root&gt;/&lt;P&gt;.sln</c> (project folder <c>&lt;root&gt;/&lt;P&gt;/</c>, items its *.cs files) and does the user's project gestures.</summary>
    public static class Ide
    {
        public static DTE2 Open(string slnPath) { return (DTE2)new Dte(Path.GetFullPath(slnPath)).Com; }
        public static void RenameItem(DTE2 dte, string fileName, string newName) { Model.Of<Dte>(dte).Item(fileName).set_Name(newName); }
        public static void RemoveItem(DTE2 dte, string fileName) { Model.Of<Dte>(dte).Item(fileName).Delete(); }
    }

    class Dte : Model
    {
        public readonly string Sln, Dir;
        public readonly HashSet<string> Opened = new HashSet<string>();
        public readonly Pie ItemsEvents = new Pie();
        public readonly Prj Project;
        readonly Sol sol;
        readonly Dictionary<string, Buf> bufs = new Dictionary<string, Buf>();

        /// <summary>
        /// The solution file itself is never read: the one project's folder is taken as the
        /// solution path without its extension, whereas Visual Studio loads the projects the
        /// solution file lists.
        /// </summary>
        public Dte(string sln) : base(typeof(DTE2)) { Sln = sln; Dir = Path.ChangeExtension(sln, null); Project = new Prj(this); sol = new Sol(this); }

        public Sol get_Solution() { return sol; }
        public Evs get_Events() { return new Evs(this); }

        public Item Item(string name)
        {
            string p = Path.Combine(Dir, name);
            if (!File.Exists(p)) throw new ArgumentException("No project item " + name);
            return new Item(this, p);
        }

        public Buf Buf(string path)
        {
            Buf b;
            if (!bufs.TryGetValue(path, out b)) bufs[path] = b = new Buf(path);
            return b;
        }

        public void Moved(string path, string to)
        {
            Buf b = Buf(path);
            bufs.Remove(path);
            if (to != null) { b.Path = to; bufs[to] = b; }
            if (Opened.Remove(path) && to != null) Opened.Add(to);
        }
    }

    class Sol : Model
    {
        readonly Dte d;

        public Sol(Dte d) : base(typeof(Solution2), typeof(Solution)) { this.d = d; }

        public string get_FullName() { return Win(d.Sln); }
        public Prjs get_Projects() { return new Prjs(d); }
        // The only item template here, the empty code file, is named by its language and name.
        public string GetProjectItemTemplate(string templateName, string language) { return language + "\\" + templateName; }

        public Item FindProjectItem(string fileName)
        {
            string p = Path.GetFullPath(Path.Combine(d.Dir, Unix(fileName)));
            // Only .cs files lying directly in the project folder are found here, while Visual
            // Studio's FindProjectItem looks through the items of every project in the solution.
            return Path.GetDirectoryName(p) == d.Dir && p.EndsWith(".cs") && File.Exists(p) ? new Item(d, p) : null;
        }
    }

    class Prjs : Model
    {
        readonly Dte d;

        public Prjs(Dte d) : base(typeof(Projects)) { this.d = d; }

        public Prj Item(object index)
        {
            if (!(index.Equals(1) || index.Equals(d.Project.get_Name()))) throw new ArgumentException("No project " + index);
            return d.Project;
        }
    }

    class Prj : Model
    {
        readonly Dte d;
        readonly VsPrj vs;

        public Prj(Dte d) : base(typeof(Project)) { this.d = d; vs = new VsPrj(); }

        public string get_Name() { return Path.GetFileName(d.Dir); }
        public Items get_ProjectItems() { return new Items(d); }
        public VsPrj get_Object() { return vs; }
    }

    /// <summary>VSProject of the C# project: keeps the references added to it.</summary>
    class VsPrj : Model
    {
        readonly Refs refs = new Refs();

        public VsPrj() : base(typeof(VSLangProj.VSProject)) { }

        public Refs get_References() { return refs; }
    }

    class Refs : Model
    {
        readonly List<Ref> list = new List<Ref>();

        public Refs() : base(typeof(VSLangProj.References)) { }

        public int get_Count() { return list.Count; }
        public IEnumerator GetEnumerator() { return list.Select(r => r.Com).GetEnumerator(); }

        public Ref Add(string path)
        {
            var r = new Ref(Win(path));
            Ref had = list.FirstOrDefault(x => x.Name == r.Name);
            if (had != null) return had;
            list.Add(r);
            return r;
        }
    }

    class Ref : Model
    {
        public readonly string Name, Path;

        public Ref(string path) : base(typeof(VSLangProj.Reference)) { Path = path; Name = System.IO.Path.GetFileNameWithoutExtension(Unix(path)); }

        public string get_Name() { return Name; }
        public string get_Path() { return Path; }
    }

    class Items : Model
    {
        readonly Dte d;

        public Items(Dte d) : base(typeof(ProjectItems)) { this.d = d; }

        public Item Item(object index) { return d.Item((string)index); }

        /// <summary>Adds a new file from the template: the code file template is an empty file.</summary>
        public Item AddFromTemplate(string fileName, string name)
        {
            string p = Path.Combine(d.Dir, name);
            // The template path given in fileName is ignored and an empty file is written, unlike
            // Visual Studio, which creates the item from the template's contents.
            if (File.Exists(p)) throw new COMException("The file " + name + " already exists.");
            File.WriteAllText(p, "");
            return new Item(d, p);
        }
    }

    class Item : Model
    {
        readonly Dte d;
        string path;

        public Item(Dte d, string path) : base(typeof(ProjectItem)) { this.d = d; this.path = path; }

        public string get_Name() { return Path.GetFileName(path); }
        public Fcm get_FileCodeModel() { return new Fcm(d.Buf(path)); }
        public bool get_IsOpen(string viewKind) { return d.Opened.Contains(path); }
        /// <summary>
        /// The view kind is ignored and no window is returned (null), unlike Visual Studio, which
        /// opens the item in a window of that kind and returns it.
        /// </summary>
        public Window Open(string viewKind) { d.Opened.Add(path); return null; }
        public Doc get_Document() { return d.Opened.Contains(path) ? new Doc(d.Buf(path)) : null; }

        /// <summary>Renames the file on disk and raises ItemRenamed.</summary>
        public void set_Name(string name)
        {
            string old = get_Name(), to = Path.Combine(Path.GetDirectoryName(path), name);
            File.Move(path, to);
            d.Moved(path, to);
            path = to;
            if (d.ItemsEvents.Renamed != null) d.ItemsEvents.Renamed((ProjectItem)Com, old);
        }

        /// <summary>Deletes the file from disk and raises ItemRemoved.</summary>
        public void Delete()
        {
            File.Delete(path);
            d.Moved(path, null);
            if (d.ItemsEvents.Removed != null) d.ItemsEvents.Removed((ProjectItem)Com);
        }
    }

    class Doc : Model
    {
        readonly Buf b;

        public Doc(Buf b) : base(typeof(Document)) { this.b = b; }

        public object Object(string modelKind) { return modelKind == "TextDocument" ? new TDoc(b).Com : null; }
    }

    class Evs : Model
    {
        readonly Dte d;

        public Evs(Dte d) : base(typeof(Events2)) { this.d = d; }

        public Pie get_ProjectItemsEvents() { return d.ItemsEvents; }
    }

    /// <summary>ProjectItemsEvents: the handlers hooked on renamed and removed items.</summary>
    class Pie : Model
    {
        public _dispProjectItemsEvents_ItemRenamedEventHandler Renamed;
        public _dispProjectItemsEvents_ItemRemovedEventHandler Removed;

        public Pie() : base(typeof(ProjectItemsEvents)) { }

        public void add_ItemRenamed(_dispProjectItemsEvents_ItemRenamedEventHandler h) { Renamed += h; }
        public void remove_ItemRenamed(_dispProjectItemsEvents_ItemRenamedEventHandler h) { Renamed -= h; }
        public void add_ItemRemoved(_dispProjectItemsEvents_ItemRemovedEventHandler h) { Removed += h; }
        public void remove_ItemRemoved(_dispProjectItemsEvents_ItemRemovedEventHandler h) { Removed -= h; }
    }
}
