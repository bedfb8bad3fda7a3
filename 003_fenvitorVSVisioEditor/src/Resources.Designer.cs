namespace fenvitor.VSVisioEditor
{
    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("fenvitor.VSVisioEditor.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Globalization.CultureInfo Culture { get; set; }

        internal static string ExceptionMessageFormat
        {
            get { return ResourceManager.GetString("ExceptionMessageFormat", Culture); }
        }

        internal static string ExceptionMessageQEQS
        {
            get { return ResourceManager.GetString("ExceptionMessageQEQS", Culture); }
        }

        internal static string ExceptionMessageSaveFlag
        {
            get { return ResourceManager.GetString("ExceptionMessageSaveFlag", Culture); }
        }
    }
}
