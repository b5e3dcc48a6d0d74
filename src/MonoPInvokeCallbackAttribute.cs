/*
 * Defines a sealed attribute whose constructor takes a Type but keeps nothing.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    /// <summary>
    /// The type argument is accepted but never stored or read.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
