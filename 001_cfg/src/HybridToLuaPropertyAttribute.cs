/*
 * Method-only attribute carrying a name and a table name, both fixed by the constructor and read
 * back through getter-only properties.
 */
using System;

/// <summary>
/// 标记一个导出给Lua的属性读取方法，及其所在的Lua表与名字
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class HybridToLuaPropertyAttribute : Attribute
{
    public string Name { get; }
    public string Table { get; }

    public HybridToLuaPropertyAttribute(string name, string table)
    {
        Name = name;
        Table = table;
    }
}
