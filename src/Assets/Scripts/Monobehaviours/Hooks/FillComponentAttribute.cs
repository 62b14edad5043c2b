/*
 * Marker attribute with no members, applicable only to properties.
 */
using System;

[AttributeUsage(AttributeTargets.Property)]
public class FillComponentAttribute : Attribute
{
}
