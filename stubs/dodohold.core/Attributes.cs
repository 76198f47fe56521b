// Stand-in for the maker's dodohold.core framework: the mapping attributes of its DBContext.
namespace dodohold.core;

[AttributeUsage(AttributeTargets.Class)]
public class TableAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}

[AttributeUsage(AttributeTargets.Property)]
public class KeyAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Property)]
public class IgnoreInsertAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Property)]
public class IgnoreUpdateAttribute : Attribute { }
