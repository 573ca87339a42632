/*
 * Closed-form sums of arithmetic and geometric series on MoneyNumber, plus the inverse count of
 * how many geometric terms fit in a sum.
 */
namespace Libs.MoneyNumber
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Money calculate.
    /// </summary>
    public class MoneyCalculate
    {
        // total = first_term*quantity + quantity/2*(quantity-1)*difference
        public static MoneyNumber SumOfArithmeticSeries(MoneyNumber firstTerm, int numberOfTerms, float tolerance)
        {
            // For example, first term 100, 5 terms and difference 10 give 500 + 5·4·10·0.5 = 600.
            return firstTerm * numberOfTerms + numberOfTerms * (numberOfTerms - 1) * tolerance * 0.5f;
        }

        public static MoneyNumber SumOfGeometricSeries(MoneyNumber firstTerm, int numberOfTerms, float ratio)
        {
            // For example, first term 100, ratio 2 and 3 terms give 100·(8 − 1)/1 = 700.
            return firstTerm * (Mathf.Pow(ratio, numberOfTerms) - 1) / (ratio - 1);
        }

        public static int CountMaxTermsOfGeometricSeries(MoneyNumber firstTerm, MoneyNumber sum, float ratio)
        {
            // Inverts the geometric sum as n = log_ratio(sum/first·(ratio − 1) + 1). For example,
            // sum 700, first 100 and ratio 2 give log2(8) = 3.
            double firstRealTerm = (sum / firstTerm).ToDouble();
            double logTerm = firstRealTerm * (ratio - 1) + 1;
            // A tolerance keeps an exact power, such as log10(1000), from landing just below 3.
            return (int)(Math.Log(logTerm, ratio) + 1e-9);
        }
    }
}
