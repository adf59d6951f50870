/*
 * An order line that Newtonsoft.Json reads and writes under snake_case keys such as
 * "line_quantity", plus JsonIgnore display fields that never appear in the JSON. It implements
 * INotifyPropertyChanged so that bound views refresh. Quantity and TotalGrand raise change events
 * only when their value really changes. A Quantity change also announces MinusOpacity, PlusOpacity
 * and NotEnoughStock, which are computed on each read from Quantity and TotalStock.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{
    class OrderDetail : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields let the setters compare the old and new values before raising any event.
        /// </summary>
        private decimal quantity;
        private decimal totalGrand;

        [JsonProperty(PropertyName = "line_number")]
        public string Line { get; set; }

        [JsonProperty(PropertyName = "item_code_365")]
        public string ItemCode { get; set; }

        [JsonProperty(PropertyName = "line_quantity")]
        public decimal Quantity
        {
            get
            {
                return quantity;
            }
            set
            {
                // Equal values are skipped, so a binding that writes back the same quantity raises
                // no events; decimal.Equals compares numerically, so 2 and 2.00 count as equal.
                if (decimal.Equals(quantity, value))
                {
                    return;
                }
                quantity = value;
                // The derived properties have no setters of their own, so they are announced here;
                // views bound to them would not re-read them after a quantity change without this.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MinusOpacity)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PlusOpacity)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(NotEnoughStock)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Quantity)));
            }
        }

        [JsonProperty(PropertyName = "line_price_incl_vat")]
        public decimal PriceInclVat { get; set; }

        [JsonProperty(PropertyName = "line_total_sub")]
        public decimal TotalSub { get; set; }

        [JsonProperty(PropertyName = "line_total_discount")]
        public decimal TotalDiscount { get; set; }

        [JsonProperty(PropertyName = "line_total_discount_percentage")]
        public decimal DiscountPercentage { get; set; }

        [JsonProperty(PropertyName = "line_vat_code_365")]
        public string VatCode { get; set; }

        [JsonProperty(PropertyName = "line_total_vat")]
        public decimal TotalVat { get; set; }

        [JsonProperty(PropertyName = "line_total_vat_percentage")]
        public decimal VatPercentage { get; set; }

        [JsonProperty(PropertyName = "line_total_grand")]
        public decimal TotalGrand
        {
            get
            {
                return totalGrand;
            }
            set
            {
                if (decimal.Equals(totalGrand, value))
                {
                    return;
                }
                totalGrand = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TotalGrand)));
            }
        }

        [JsonIgnore]
        public string Name { get; set; }

        [JsonIgnore]
        public string ModelCode { get; set; }

        [JsonIgnore]
        public string SizeCode { get; set; }

        [JsonIgnore]
        public string Size { get; set; }

        [JsonIgnore]
        public string ColorCode { get; set; }

        [JsonIgnore]
        public string Color { get; set; }

        [JsonIgnore]
        public decimal ItemOriginalPrice { get; set; }

        [JsonIgnore]
        public decimal ItemFinalPrice { get; set; }

        [JsonIgnore]
        public string Image { get; set; }

        [JsonIgnore]
        public string Notes { get; set; }

        [JsonIgnore]
        public string Specifications { get; set; }

        [JsonIgnore]
        public decimal TotalStock { get; set; }

        [JsonIgnore]
        public string SizeColor
        {
            get
            {
                // Size "M" and Color "Red" give "M, Red"; a null part becomes empty, giving ",
                // Red".
                return Size + ", " + Color;
            }
        }

        [JsonIgnore]
        public double MinusOpacity
        {
            get
            {
                // Quantity 2 gives 1, while quantity 1 or less gives 0.
                return Quantity > 1 ? 1 : 0;
            }
        }

        [JsonIgnore]
        public double PlusOpacity
        {
            get
            {
                // With stock 5, quantity 4 gives 1 and quantity 5 gives 0.
                return TotalStock > Quantity ? 1 : 0;
            }
        }

        [JsonIgnore]
        public DateTime TimeAdded { get; set; }

        /// <summary>
        /// True only when quantity is strictly above stock, for example 6 against 5; equal values
        /// give false.
        /// </summary>
        [JsonIgnore]
        public bool NotEnoughStock { get { return Quantity > TotalStock; } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot turn the call into a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler.Invoke(this, eventArgs);
            }
        }
    }
}
