/*
 * Attribute storing a member name that decides hiding of the marked field, method or property;
 * repeatable and inherited.
 */
using System;

/// <summary>
/// 若指定的名称全部的属性或方法返回值都为 假 才显示该标签的内容
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
public sealed class HideIfAttribute : Attribute
{
    public HideIfAttribute(string memberName)
    {
        MemberName = memberName;
    }

    public string MemberName { get; private set; }
}
