// Stand-in for the trading platform's API: marks a property that is bound to a value of an HTML view, by the value's name.
using System;

namespace TradingPlatform.BusinessLayer.DataBinding
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public partial class BindableAttribute : Attribute
    {
        public BindableAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }
}
