/*
 * Attribute storing a title string for the marked field, method or property; it can be applied
 * repeatedly and is inherited.
 */
using System;

/// <summary>
/// 主要用于在面板上自动生成一个标题
/// 使用方式,直接放在你要修饰的字段,属性,方法上
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
public sealed class ETitleAttribute : Attribute
{
    public ETitleAttribute(string title)
    {
        Title = title;
    }

    public string Title { get; private set; }
}
