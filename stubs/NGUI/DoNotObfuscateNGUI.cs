// Stand-in for NGUI: the marker attribute NGUI puts on its enums. It has no effect.
using System;

[AttributeUsage(AttributeTargets.All)]
public class DoNotObfuscateNGUI : Attribute
{
}
