/*
 * Holds one payment card's number, month-year expiry, CVV, id and type as plain settable
 * properties.
 */
using System;
using Xamarin.Forms;
namespace LansaTec.Classes.ApiClasses
{
    public class Card
    {
        public string CardNumber { get; set; }
        public string MonthYear { get; set; }
        public string CVV { get; set; }
        public string id { get; set; }
        public string Type { get; set; }
    }
}
