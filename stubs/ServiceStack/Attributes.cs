// Stand-in for the attributes of ServiceStack.Interfaces, which no served package holds.
// Written from the callers in this tree: they only describe the REST API (routes, docs).
namespace ServiceStack
{
    using System;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(string path) : this(path, null) { }

        public RouteAttribute(string path, string verbs)
        {
            Path = path;
            Verbs = verbs;
        }

        public string Path { get; set; }

        public string Verbs { get; set; }

        public string Summary { get; set; }

        public string Notes { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class ApiAttribute : Attribute
    {
        public ApiAttribute() { }

        public ApiAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class ApiMemberAttribute : Attribute
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsRequired { get; set; }

        public string ParameterType { get; set; }

        public string DataType { get; set; }

        public bool AllowMultiple { get; set; }

        public bool ExcludeInSchema { get; set; }

        public bool FallbackToDefaultValue { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class ApiAllowableValuesAttribute : Attribute
    {
        public ApiAllowableValuesAttribute() { }

        public ApiAllowableValuesAttribute(string name, Type enumType)
        {
            Name = name;
            Values = Enum.GetNames(enumType);
        }

        public string Name { get; set; }

        public string[] Values { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TagAttribute : Attribute
    {
        public TagAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}

namespace ServiceStack.DataAnnotations
{
    using System;

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class StringLengthAttribute : Attribute
    {
        public StringLengthAttribute(int maximumLength)
        {
            MaximumLength = maximumLength;
        }

        public int MaximumLength { get; set; }
    }
}
