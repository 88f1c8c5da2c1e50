/*
 * Method-only attribute storing one name, fixed at construction and exposed read-only through
 * Name.
 */
using System;

/// <summary>
/// 标记一个导出给Lua的方法及其在Lua中的名字
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class HybridToLuaMethodAttribute : Attribute
{
    public string Name { get; }

    public HybridToLuaMethodAttribute(string name)
    {
        Name = name;
    }
}
