/*
 * Empty marker attribute with no data and no limit on its targets.
 */
using System;

public class SaveLocalAttribute : Attribute
{
}
