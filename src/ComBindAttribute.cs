using System;

/// <summary>
/// Marks a method that a scene's button or animation event calls.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class ComBindAttribute : Attribute
{
}
