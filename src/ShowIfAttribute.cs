/*
 * Attribute storing a member name that decides showing of the marked field, method or property;
 * repeatable and inherited.
 */
using System;

/// <summary>
/// 若指定的名称的属性或方法返回值为 真 则显示该标签的内容
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
public sealed class ShowIfAttribute : Attribute
{
    public ShowIfAttribute(string memberName)
    {
        MemberName = memberName;
    }

    public string MemberName { get; private set; }
}
