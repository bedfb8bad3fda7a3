/*
 * Holds the package, command set and editor factory identifiers as string constants for attribute
 * arguments, and the last two also as Guid values for use at run time.
 */
using System;

namespace fenvitor.VSVisioEditor
{
    static class GuidList
    {
#pragma warning disable 414, 3021
        public const string guidVSVisioEditorPkgString = "FD8328A5-9606-45d6-BF1E-1CFE4497435E";
        public const string guidVSVisioEditorCmdSetString = "bd06e55e-4123-4f1e-a6a0-ba6e33863323";
        public const string guidVSVisioEditorEditorFactoryString = "c82152e8-552b-44a0-a665-51bf1f46d787";

        /// <summary>
        /// Each readonly Guid repeats its string constant's value, so both must be changed
        /// together.
        /// </summary>
        public static readonly Guid guidVSVisioEditorCmdSet = new Guid("bd06e55e-4123-4f1e-a6a0-ba6e33863323");
        public static readonly Guid guidVSVisioEditorEditorFactory = new Guid("c82152e8-552b-44a0-a665-51bf1f46d787");

    };
}
