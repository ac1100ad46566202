/*
 * Number formatting for coins and prices as the screens show them: the whole number under 1000,
 * then two decimals and a unit: K, M, B, T, then aa, ab, ... zz.
 */
using System;
using System.Globalization;

public static class MathTools
{
    private static readonly string[] units = { "", "K", "M", "B", "T" };

    public static string FormatNumber(double number)
    {
        if (number < 1000)
        {
            return Math.Floor(number).ToString("0", CultureInfo.InvariantCulture);
        }
        int unitIndex = 0;
        while (number >= 1000)
        {
            number /= 1000;
            unitIndex++;
        }
        string unit;
        if (unitIndex < units.Length)
        {
            unit = units[unitIndex];
        }
        else
        {
            int letters = unitIndex - units.Length;
            unit = ((char)('a' + letters / 26)).ToString() + (char)('a' + letters % 26);
        }
        return (Math.Floor(number * 100 + 1e-9) / 100).ToString("0.00", CultureInfo.InvariantCulture) + unit;
    }
}
