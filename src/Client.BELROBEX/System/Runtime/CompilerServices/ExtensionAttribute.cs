/*
 * Defines an empty attribute class named ExtensionAttribute in System.Runtime.CompilerServices.
 */
using System;

namespace System.Runtime.CompilerServices
{
    public class ExtensionAttribute : Attribute
    {
    }
}
