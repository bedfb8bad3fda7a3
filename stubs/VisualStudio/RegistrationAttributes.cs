// Stands in for the Visual Studio SDK's managed package framework (MPF): the registration attributes a package carries.
// Visual Studio's setup reads them into the registry; the devenv stand-in reads ProvideEditorExtension to find the factory of an extension.
using System;

namespace Microsoft.VisualStudio.Shell
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PackageRegistrationAttribute : Attribute
    {
        public bool UseManagedResourcesOnly { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultRegistryRootAttribute : Attribute
    {
        /// <summary>
        /// The root is dropped in this stub, while the MPF attribute keeps it for registration.
        /// </summary>
        public DefaultRegistryRootAttribute(string root) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InstalledProductRegistrationAttribute : Attribute
    {
        public InstalledProductRegistrationAttribute(bool useInterface, string productName, string productDetails, string productId) { }
        public int IconResourceID { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideEditorExtensionAttribute : Attribute
    {
        /// <summary>
        /// The priority is dropped in this stub, while the MPF attribute exposes it as its Priority
        /// property.
        /// </summary>
        public ProvideEditorExtensionAttribute(Type factoryType, string extension, int priority) { FactoryType = factoryType; Extension = extension; }
        public Type FactoryType { get; private set; }
        public string Extension { get; private set; }
        public string ProjectGuid { get; set; }
        public string TemplateDir { get; set; }
        public int NameResourceID { get; set; }
        public string DefaultName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideEditorLogicalViewAttribute : Attribute
    {
        public ProvideEditorLogicalViewAttribute(Type factoryType, string logicalViewGuid) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideKeyBindingTableAttribute : Attribute
    {
        public ProvideKeyBindingTableAttribute(string tableGuid, short nameResourceID) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideLoadKeyAttribute : Attribute
    {
        public ProvideLoadKeyAttribute(string minimumEdition, string productVersion, string productName, string companyName, short resourceId) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideMenuResourceAttribute : Attribute
    {
        public ProvideMenuResourceAttribute(short resourceID, int version) { }
    }
}
