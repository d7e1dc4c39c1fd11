// Stand-in for the inspector decoration package (not the package): a titled line between fields in
// Unity's inspector, which does not exist here.
using System;

public class SeparatorAttribute : Attribute
{
    public SeparatorAttribute(string title)
    {
    }
}
