/*
 * Finds the running Visual Studio instance whose open solution belongs to a given diagram path.
 * Both methods derive a .sln path by replacing a fixed diagram subpath with ".sln". They then walk
 * the Hashtable from Msdev.GetIDEInstances and compare each instance's Solution.FullName to that
 * path. findSolution returns the match's Solution, and FindDTE2 returns the DTE2 itself.
 */
using System;
using Microsoft.Office.Interop.Visio;
using System.Collections;
using VSLangProj;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;
using EnvDTE80;

namespace fenvitor.VSVisioEditor
{
    class findDTE
    {
        public findDTE()
        {

        }

        public Solution2 findSolution(string PathVSD)
        {
            
            // The path ...\Proj\PlatformDiagram\AgentServicePlatformFile.vsd becomes ...\Proj.sln.
            // Replace is case-sensitive, so a path without that exact suffix stays unchanged. A
            // null PathVSD throws here.
            string SolutionPath = PathVSD.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", ".sln");
            
            Hashtable ideInstances;

            ideInstances = Msdev.GetIDEInstances(false);

            IDictionaryEnumerator ide = ideInstances.GetEnumerator();

            string Full_SolutionPath = "";

            DTE2 actualDTE2 = null;

            // Stops at the first instance whose Solution.FullName equals the derived path exactly
            // (ordinal, case-sensitive); null when no instance has it open.
            while (Full_SolutionPath != SolutionPath)
            {
                if (!ide.MoveNext())
                    return null;
                EnvDTE.DTE actualDTE = ide.Value as EnvDTE.DTE;
                Full_SolutionPath = actualDTE.Solution.FullName;
                actualDTE2 = (EnvDTE80.DTE2)actualDTE;
            }
            
            // This line is reached only after a match, so actualDTE2 is set.
            return (Solution2)actualDTE2.Solution;
        }

        public DTE2 FindDTE2(string PathVSD)
        {

            // Uses the same derivation and search as findSolution but returns the matching DTE2
            // rather than its Solution.
            string SolutionPath = PathVSD.Replace("\\PlatformDiagram\\AgentServicePlatformFile.vsd", ".sln");

            Hashtable ideInstances;

            ideInstances = Msdev.GetIDEInstances(false);

            IDictionaryEnumerator ide = ideInstances.GetEnumerator();

            string Full_SolutionPath = "";

            DTE2 actualDTE2 = null;

            while (Full_SolutionPath != SolutionPath)
            {
                if (!ide.MoveNext())
                    return null;
                EnvDTE.DTE actualDTE = ide.Value as EnvDTE.DTE;
                Full_SolutionPath = actualDTE.Solution.FullName;
                actualDTE2 = (EnvDTE80.DTE2)actualDTE;
            }

            return actualDTE2;
        }

    }
}
