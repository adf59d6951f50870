/*
 * Carries a totals line for printing as three strings: total, quantity and amount.
 */
using System;

namespace LansaTec.Classes.Static
{
   internal class TotalPrinter
    {
        public String Total
        { get; set; }
      public String Qty
        { get; set; }
      public String Amount
        { get; set; }


    }
}
