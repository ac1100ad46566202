/*
 * Number formatting for coins and prices as the screens show them: the whole number under 1000,
 * then two decimals and a unit: K, M, B, T, then aa, ab, ... zz. Float factors leave a value just
 * under a whole one (200 x 1.15f), so a ten-thousandth of the shown unit is added before flooring.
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
            return Math.Floor(number + 1e-4).ToString("0", CultureInfo.InvariantCulture);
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
        return (Math.Floor(number * 100 + 1e-4) / 100).ToString("0.00", CultureInfo.InvariantCulture) + unit;
    }
}
