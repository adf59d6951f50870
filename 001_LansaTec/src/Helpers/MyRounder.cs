/*
 * Rounds money to two decimals, with halves going away from zero: 2.345 becomes 2.35.
 */
using System;
namespace LansaTec.Helpers
{
    static class MyRounder
    {
        public static decimal Round(decimal val)
        {
            return Math.Round(val, 2, MidpointRounding.AwayFromZero);
        }
    }
}
