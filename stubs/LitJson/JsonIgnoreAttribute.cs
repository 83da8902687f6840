// Stand-in for LitJson's extension attribute JsonIgnore: the member stays out of JsonMapper's JSON. Not LitJson's code.
using System;

namespace LitJson.Extensions
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIgnoreAttribute : Attribute { }
}
