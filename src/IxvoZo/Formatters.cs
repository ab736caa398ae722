/*
 * Extension methods that turn integers into short display text and pick a step size for adjusting
 * an amount.
 */
using UnityEngine;

namespace IxvoZo
{
    public static class Formatters
    {

        /// <summary>
        /// Picks the largest of k, M or B that fits the magnitude and divides by it. Two decimals
        /// show only when the division left a remainder: 1500 gives "1.50k", 2000 gives "2k", -2500
        /// gives "-2.50k" and 999 gives "999". Separators follow the current culture.
        /// </summary>
        public static string KiloFormat(this int num)
        {
            float signOfNumber = Mathf.Sign(num);

            num = Mathf.Abs(num);
            float showThisNumber = num;

            string unitSymbol = string.Empty;
            int remainder = 0;

            if (num >= 1000)
            {
                showThisNumber = num / 1000.0f;
                unitSymbol = "k";
                remainder = num % 1000;
            }

            if (num >= 1000000)
            {
                showThisNumber = num / 1000000.0f;
                unitSymbol = "M";
                remainder = num % 1000000;
            }

            if (num >= 1000000000)
            {
                showThisNumber = num / 1000000000.0f;
                unitSymbol = "B";
                remainder = num % 1000000000;
            }

            showThisNumber *= signOfNumber;

            string formattedShowThisNumber = remainder > 0 ? showThisNumber.ToString("n2") : showThisNumber.ToString("n0");

            return formattedShowThisNumber+unitSymbol;
        }

        /// <summary>
        /// Thresholds are strict, so 100 gives 10 and 101 gives 100; zero and negative amounts give
        /// 1.
        /// </summary>
        public static int GetIncrementUnit(this int amount)
        {
            int unit=1;

            if (amount > 10000)
                unit = 10000;
            else if (amount > 1000)
                unit = 1000;
            else if (amount > 100)
                unit = 100;
            else if (amount > 10)
                unit = 10;

            return unit;
        }
    }
}
