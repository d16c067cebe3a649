// Stand-in for the suite's Sage.Resources assembly: only the members that Sage.Logging uses.
using System;

namespace Sage.Resources
{
    /// <summary>
    /// Names a resource class that the suite's resource tool generates; nothing reads it at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class GeneratedResxAttribute : Attribute
    {
        public GeneratedResxAttribute(string resourceName, string className, string classNamespace)
        {
        }
    }
}
