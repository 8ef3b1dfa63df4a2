#pragma warning disable SA1402 // File may only contain a single type
namespace SV2.Types
{
    using System;

    /// <summary>Device properties a configurable property maps to.</summary>
    public enum PropertyEnum
    {
        DeviceName,
        DeviceLabel,
    }

    /// <summary>Runtime (location) where a configurable object is applied.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class RuntimeAttribute : Attribute
    {
        /// <summary>
        /// Inherited is false, so a derived class does not pick up this attribute and must declare
        /// its own.
        /// </summary>
        public RuntimeAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }

    /// <summary>The property takes part in the comparison of configurable objects.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ComparerAttribute : Attribute
    {
    }

    /// <summary>The property is refreshed from the device every time.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AlwaysRefreshPropertyAttribute : Attribute
    {
    }

    /// <summary>The property value must be less than the given limit.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class LessThanAttribute : Attribute
    {
        /// <summary>
        /// The limit is exclusive. Together with GreaterOrEqualThan(1), LessThan(10) admits 1
        /// through 9.
        /// </summary>
        public LessThanAttribute(long limit)
        {
            this.Limit = limit;
        }

        public long Limit { get; }
    }

    /// <summary>The property value must be greater than or equal to the given limit.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class GreaterOrEqualThanAttribute : Attribute
    {
        /// <summary>
        /// The limit is inclusive, so a value equal to it passes.
        /// </summary>
        public GreaterOrEqualThanAttribute(long limit)
        {
            this.Limit = limit;
        }

        public long Limit { get; }
    }

    /// <summary>Device property the configurable property maps to.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DevicePropertyNameAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is left at its default, so a property maps to at most one device property.
        /// </summary>
        public DevicePropertyNameAttribute(PropertyEnum property)
        {
            this.Property = property;
        }

        public PropertyEnum Property { get; }
    }

    /// <summary>Maximum length of a string property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class StringLengthAttribute : Attribute
    {
        public StringLengthAttribute(int maximumLength)
        {
            this.MaximumLength = maximumLength;
        }

        public int MaximumLength { get; }
    }

    /// <summary>Position of the property in the key identifying a configurable object.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IndexAttribute : Attribute
    {
        /// <summary>
        /// Positions order the key parts. Stream uses 0 for ModuleID and 1 for EncoderId.
        /// </summary>
        public IndexAttribute(int position)
        {
            this.Position = position;
        }

        public int Position { get; }
    }
}
