/*
 * Picks singular or plural text. A format such as "mine;mines" yields the first part when the
 * argument is 1 and the second part otherwise.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Rules
{
    public class PluralFormatProvider : IFormatProvider, ICustomFormatter
    {

        public object GetFormat(Type formatType)
        {
            return this;
        }

        public string Format(string formatString, object arg, IFormatProvider formatProvider)
        {
            string[] split = (formatString ?? string.Empty).Split(';');
            if (split.Length > 1)
            {
                // The argument must be a boxed int, or this cast throws. Parts after the second
                // are ignored, and the number itself is not printed.
                int value = (int)arg;
                int index = (value == 1) ? 0 : 1;

                return split[index];
            }

            return arg.ToString();
        }
    }
}
