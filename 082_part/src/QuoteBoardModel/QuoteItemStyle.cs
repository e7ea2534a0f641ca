/*
 * Defines a fixed set of two styles, each pairing a localized name key with a 쒤쒔 value; the
 * private constructor means no other instances exist. BoardsManager tells bar layouts apart by
 * comparing Name against these instances. The parameterless 쒵 returns a new list on each call with
 * 쓢쓤쓢 first, and 쒵(name) returns the first style whose Name matches, throwing
 * InvalidOperationException from First when none does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace QuoteBoardModel
{
    internal class QuoteItemStyle : 쒤쒾<쒤쒔>, IComparable
    {
        private string _name;
        private 쒤쒔 _valueType;
        public string Name 
        { 
            get => _name; 
            private set => _name = value;
        }
        public 쒤쒔 ValueType 
        {
            get => _valueType;
            private set => _valueType = value;
        }

        public static readonly QuoteItemStyle 쓢쓤쒵 = new QuoteItemStyle(loc.key(a.t.쓰()), 쒤쒔.쓢쓤쒇);
        public static readonly QuoteItemStyle 쓢쓤쓢 = new QuoteItemStyle(loc.key(a.t.쒶()), 쒤쒔.쓢쓤쑻);
        private QuoteItemStyle(string name, 쒤쒔 valueType)
        {
            Name = name;
            ValueType = valueType;
        }

        internal static IList<QuoteItemStyle> 쒵()
        {
            return new List<QuoteItemStyle>
            {
                쓢쓤쓢,
                쓢쓤쒵
            };
        }

        /// <summary>
        /// Returns 1 for a non-style or a differing name; when the names match, it compares the
        /// other object's ValueType against this one's, which reverses the usual order.
        /// </summary>
        public int CompareTo(object obj)
        {
            QuoteItemStyle other = obj as QuoteItemStyle;
            if (other == null)
            {
                return 1;
            }
            if (other.Name != Name)
            {
                return 1;
            }
            return other.ValueType.CompareTo(ValueType);
        }

        internal static QuoteItemStyle 쒵(string name)
        {
            return 쒵().First(y => y.Name == name);
        }
    }

}
