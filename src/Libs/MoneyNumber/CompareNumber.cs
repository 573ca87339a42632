using System;

namespace Libs.MoneyNumber
{
    /// <summary>
    /// Compare Number
    /// </summary>
    public class CompareNumber
    {
        /// <summary>
        /// compare two Number
        /// </summary>
        /// <param name="first">First.</param>
        /// <param name="second">Second.</param>
        public static int Compare(MoneyNumber first, MoneyNumber second)
        {
            if (first.per > second.per)
            {
                return 1;
            }
            else if (first.per < second.per)
            {
                return (-1);
            }
            else
            {
                return first.number.CompareTo(second.number);
            }
        }
    }
}
