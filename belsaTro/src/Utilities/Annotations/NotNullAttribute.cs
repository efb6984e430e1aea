using System;

namespace Vellalor.belsaTro.Utilities.Annotations
{
    /// <summary>
    /// Marks a value that must not be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
