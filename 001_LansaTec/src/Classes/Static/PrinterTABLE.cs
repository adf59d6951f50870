/*
 * Carries one row for printing as four strings: description, price, quantity and total.
 */
using System;

namespace LansaTec.Classes.Static
{
   internal class PrinterTable
    {

        public String Description
        { get; set; }

        public String Price
        { get; set; }

        public String Qty
        { get; set; }

        public String Total
        { get; set; }


    }
}
