using System;
using System.Collections;
using Microsoft.Office.Interop.Visio;
using AxMicrosoft.Office.Interop.VisOcx;

namespace fenvitor.VSVisioEditor
{
    /// <summary>
    /// Takes out of the class files what the links of the drawing wrote in them. A file without
    /// the entry is left alone.
    /// </summary>
    public class RemoveObject
    {
        /// <summary>
        /// Takes out what a deleted class-to-class connector wrote: the typeof of the side of the
        /// given kind from the other side's tag attribute, and the knowledges that came with the
        /// link from the agents' agentTag attribute, unless another behaviour still brings them
        /// </summary>
        public void RemoveConnection(AxDrawingControl control, string typeFrom, string kind, string nameFrom, string nameTo,
            string typeTo, string tag, string agentTag)
        {
            string holder, entry;
            if (typeTo == kind)
            {
                holder = nameFrom;
                entry = nameTo;
            }
            else if (typeFrom == kind)
            {
                holder = nameTo;
                entry = nameFrom;
            }
            else
                return;
            // Another connector still making the same link keeps what it wrote
            if (Linked(control, holder, kind).Contains(entry))
                return;

            ModifyObject(FindItem(control, holder), entry, tag);
            if (kind == "Behaviour")
            {
                foreach (string knowledge in Linked(control, entry, "Knowledge"))
                    if (!Reaches(control, holder, knowledge))
                        ModifyObject(FindItem(control, holder), knowledge, agentTag);
            }
            else
                foreach (string agent in Linked(control, holder, "Agent"))
                    if (!Reaches(control, agent, entry))
                        ModifyObject(FindItem(control, agent), entry, agentTag);
        }

        /// <summary>
        /// Takes "using refSide;" out of the class file, unless the class still links to a
        /// reference of that DLL
        /// </summary>
        public void RemRifRef(string refSide, string classSide, AxDrawingControl control)
        {
            if (!Linked(control, classSide, null).Contains(refSide))
                EditLine(FindItem(control, classSide), "using " + refSide + ";", delegate(string line) { return null; });
        }

        /// <summary>
        /// Takes typeof(typeName) out of the attribute that starts with the tag ("[Knowledge()]"
        /// stands for "[Knowledge(...)]"); an attribute left empty goes with it
        /// </summary>
        public void ModifyObject(EnvDTE.ProjectItem projectItem, string typeName, string tag)
        {
            string entry = "typeof(" + typeName + ")";
            EditLine(projectItem, tag.Replace("()]", ""), delegate(string line)
            {
                string left = line.Replace(", " + entry, "").Replace(entry + ", ", "").Replace(entry, "");
                return (left != line && left.Trim() == tag) ? null : left;
            });
        }

        /// <summary>
        /// Names (DLLs for references, type null) of the shapes of that type a connector joins to
        /// the named one
        /// </summary>
        private static ArrayList Linked(AxDrawingControl control, string name, string type)
        {
            ArrayList names = new ArrayList();
            foreach (Shape shape in control.Window.Application.ActivePage.Shapes)
            {
                if (!shape.Name.StartsWith("Dynamic connector"))
                    continue;
                string[] param = EventSink.Describe(shape);
                if (param[1] == name && param[3] != null && param[4] == type)
                    names.Add(param[3]);
                if (param[3] == name && param[2] == type)
                    names.Add(param[1]);
            }
            return names;
        }

        /// <summary>
        /// True when the agent still reaches the knowledge through one of its behaviours
        /// </summary>
        private static bool Reaches(AxDrawingControl control, string agent, string knowledge)
        {
            foreach (string behaviour in Linked(control, agent, "Behaviour"))
                if (Linked(control, behaviour, "Knowledge").Contains(knowledge))
                    return true;
            return false;
        }

        /// <summary>
        /// The project item of a class, by the drawing's path convention; null when there is none
        /// </summary>
        private static EnvDTE.ProjectItem FindItem(AxDrawingControl control, string name)
        {
            EnvDTE80.Solution2 sol = new findDTE().findSolution(control.Src);
            return sol.FindProjectItem(control.Src.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", "\\" + name + ".cs"));
        }

        /// <summary>
        /// Replaces the first line holding the pattern with what edit makes of it; null takes the
        /// line out
        /// </summary>
        private static void EditLine(EnvDTE.ProjectItem PI, string pattern, Converter<string, string> edit)
        {
            if (PI == null)
                return;
            if (PI.get_IsOpen(EnvDTE.Constants.vsViewKindTextView) == false)
                PI.Open(EnvDTE.Constants.vsViewKindTextView);

            EnvDTE.TextDocument textDoc = (EnvDTE.TextDocument)PI.Document.Object("TextDocument");
            EnvDTE.EditPoint start = textDoc.StartPoint.CreateEditPoint();
            EnvDTE.EditPoint end = null;
            EnvDTE.TextRanges reg = null;
            if (!start.FindPattern(pattern, 0, ref end, ref reg))
                return;

            start.StartOfLine();
            end.EndOfLine();
            string line = start.GetText(end);
            string edited = edit(line);
            if (edited == line)
                return;
            start.Delete(end);
            if (edited == null)
                start.Delete(1);
            else
                start.Insert(edited);
        }
    }
}
