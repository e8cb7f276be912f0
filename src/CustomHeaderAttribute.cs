using System;
using UnityEngine;

/// <summary>
/// Inspector header drawn above a field with the given font style. It changes nothing at run
/// time.
/// </summary>
[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class CustomHeaderAttribute : PropertyAttribute
{
    public readonly string header;
    public readonly FontStyle style;

    public CustomHeaderAttribute(string header, FontStyle style = FontStyle.Bold)
    {
        this.header = header;
        this.style = style;
    }
}
