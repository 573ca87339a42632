/*
 * Wraps a double with a display form. realNumber holds the value, and ParseMoneyNumber splits it
 * into a mantissa (number) and a thousands tier (per) that picks a suffix: none, k, M, B, T, then
 * aa through az. Arithmetic and the implicit conversion from double both build new instances
 * through the constructor, so number and per are recomputed from the result. Comparison operators
 * use realNumber only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Libs.MoneyNumber
{
    [Serializable]
    public class MoneyNumber
    {
        
        /// <summary>
        /// per starts at its default of 0 here, and ParseMoneyNumber counts it up from there.
        /// </summary>
        public MoneyNumber(double MoneyNumber)
        {
            realNumber = MoneyNumber;
            ParseMoneyNumber();
        }

        public MoneyNumber() : this(0)
        {
            
        }
        public static MoneyNumber operator +(MoneyNumber a, MoneyNumber b)
        {
            return new MoneyNumber(a.realNumber + b.realNumber);
        }
        
        public static MoneyNumber operator *(MoneyNumber a, MoneyNumber b)
        {
            return new MoneyNumber(a.realNumber * b.realNumber);
        }

        public static MoneyNumber operator -(MoneyNumber a, MoneyNumber b)
        {
            return new MoneyNumber(a.realNumber - b.realNumber);
        }
        
        public static MoneyNumber operator /(MoneyNumber a, MoneyNumber b)
        {
            return new MoneyNumber(a.realNumber / b.realNumber);
        }
        
        /// <summary>
        /// Lets ints and doubles mix with MoneyNumber, as in firstTerm * numberOfTerms in
        /// MoneyCalculate.
        /// </summary>
        public static implicit operator MoneyNumber(double number)
        {
            return new MoneyNumber(number);
        }

        public MoneyNumber Clone()
        {
            return new MoneyNumber(this.realNumber);
        }

        public static bool operator <=(MoneyNumber firstNumber, MoneyNumber secondNumber)
        {
            return firstNumber.realNumber <= secondNumber.realNumber;
        }

        public static bool operator <(MoneyNumber firstNumber, MoneyNumber secondNumber)
        {
            return firstNumber.realNumber < secondNumber.realNumber;
        }

        public static bool operator >(MoneyNumber firstNumber, MoneyNumber secondNumber)
        {
            return firstNumber.realNumber > secondNumber.realNumber;
        }

        public static bool operator >=(MoneyNumber firstNumber, MoneyNumber secondNumber)
        {
            return firstNumber.realNumber >= secondNumber.realNumber;
        }

        /// <summary>
        /// Values below 10000, negatives included, stay at tier 0, rounded to whole: 9999 prints
        /// "9999" and 10000 prints "10k". For example, 12345678 becomes 12345.678 at tier 1 and
        /// then 12.345678 at tier 2, stored as 12.35, which prints "12.35M".
        /// </summary>
        public void ParseMoneyNumber()
        {
            if (realNumber < 10000)
            {
                number = System.Math.Round(realNumber, 0);
                per = 0;
                return;
            }

            var division = realNumber;
            for (;;)
            {
                per++;
                division /= Max;
                if (division < Max)
                {
                    number = System.Math.Round(division, 2);
                    return;
                }
            }
        }

        public override string ToString()
        {
            // Tiers above 30, that is values from 1e93 up, have no suffix, so this and the other
            // formatting methods throw KeyNotFoundException.
            return number + _UnitDictionary[per];
        }

        public float ToFloat()
        {
            return (float)realNumber;
        }

        public long ToLong()
        {
            return (long)realNumber;
        }

        public double ToDouble()
        {
            return realNumber;
        }

        public int ToInt()
        {
            return (int)realNumber;
        }

        public string ToStringRound0()
        {
            // Rounds the mantissa, so 12.35M prints "12M".
            return System.Math.Round(number, 0) + _UnitDictionary[per];
        }

        public string ToStringConvert()
        {
            // Shows one tier lower with thousands separators, from the real value rather than the
            // rounded mantissa. For example, 12345678 (12.35M) becomes 12,346k.
            return per > 0 ? System.Math.Round(realNumber / System.Math.Pow(10, 3 * (per - 1)), 0).ToString("###,###") + _UnitDictionary[per - 1] : ToStringRound0();
        }

        public double number;
        public int per;


        public double realNumber;

        public static readonly int OneCount = 3;
        /// <summary>
        /// 1000, the width of one tier.
        /// </summary>
        public static readonly int Max = (int)System.Math.Pow(10, OneCount);

        private static readonly Dictionary<int, string> _UnitDictionary = new Dictionary<int, string>()
        {
            {0, ""},
            {1, "k"},
            {2, "M"},
            {3, "B"},
            {4, "T"},
            {5, "aa"},
            {6, "ab"},
            {7, "ac"},
            {8, "ad"},
            {9, "ae"},
            {10, "af"},
            {11, "ag"},
            {12, "ah"},
            {13, "ai"},
            {14, "aj"},
            {15, "ak"},
            {16, "al"},
            {17, "am"},
            {18, "an"},
            {19, "ao"},
            {20, "ap"},
            {21, "aq"},
            {22, "ar"},
            {23, "as"},
            {24, "at"},
            {25, "au"},
            {26, "av"},
            {27, "aw"},
            {28, "ax"},
            {29, "ay"},
            {30, "az"},
        };
    }
}
