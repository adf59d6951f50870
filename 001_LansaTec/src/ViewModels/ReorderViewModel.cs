/*
 * Fetches the customer's completed orders and turns each one into a display-ready invoice header.
 * LoadOrders chooses the customer code by user type, calls UserTools.GetLastOrders, rewrites dates
 * and amounts as text, expands the first order only, and attaches to each header its lines that
 * are not modifiers. hasOrders and donthaveOrders are set to opposite values so the page can show
 * either the list or an empty message.
 */
using LansaTec.Classes;
using LansaTec.Classes.ApiClasses;
using static LansaTec.Classes.ApiClasses.ListofBatchOrder;
using LansaTec.Classes.ApiResponses;
using LansaTec.Classes.Static;
using LansaTec.SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LansaTec.ViewModels
{
    class ReorderViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only by LoadOrders after an OK response; both flags stay false otherwise.
        /// </summary>
        bool _hasOrders;

        public bool hasOrders
        {
            get => _hasOrders;
            set
            {
                if (_hasOrders == value) return;
                _hasOrders = value;
                OnPropertyChanged();
            }
        }
        bool _donthaveOrders;

        public bool donthaveOrders
        {
            get => _donthaveOrders;
            set
            {
                if (_donthaveOrders == value) return;
                _donthaveOrders = value;
                OnPropertyChanged();
            }
        }
       
        ObservableCollection<Invoice_Header> _Lastorders;

        public ObservableCollection<Invoice_Header> Lastorders
        {
            get => _Lastorders;
            set
            {
                if (Equals(Lastorders , value)) return;
                _Lastorders = value;
                OnPropertyChanged();
            }
        }
        public ReorderViewModel() : base("Completed Orders")
        {
            // LoadOrders runs synchronously until its first await, so Lastorders is assigned below
            // before any order is added to it.
            LoadOrders();

            Lastorders = new ObservableCollection<Invoice_Header>();
        }
        public async void LoadOrders()
        {
            var res = new LastOrdersResponse();
            // This user type uses the B2B user's customer code; every other type uses the stored
            // customer code.
            if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
            {
                 res = await UserTools.GetLastOrders(LogInManager.B2BUser.CustomerCode365, "completed","","","");
            }
            else
            {
                 res = await UserTools.GetLastOrders(CountItemsSqlite.CustomerCode, "completed", "", "", "");
            }

            // For any other ErrorContext, Lastorders stays empty and both flags stay false.
            if (res.ErrorContext.Equals("OK"))
            {
                // Counts the processed orders; it picks the first order to expand and, after the
                // loop, tells whether any order came back.
                int i = 0;
                
                foreach (List_Invoices lastOrders in res._lastOrders)
                {
                    ObservableCollection<List_Invoice_Details> FinalOrders = new ObservableCollection<List_Invoice_Details>();
                    DateTime myDate = Convert.ToDateTime(lastOrders.invoice_header.batch_invoice_date_utc0).Date;

                    // The timestamp is reduced to its day and stored back as day/month/year text,
                    // replacing the original value.
                    lastOrders.invoice_header.batch_invoice_date_utc0 = myDate.ToString("dd/MM/yyyy").Split(' ')[0];
                    // For example, "12.5" becomes "€ 12.50".
                    lastOrders.invoice_header.total_grand = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(lastOrders.invoice_header.total_grand));
                    // The first order starts expanded (rotation 90, visible), and every later one
                    // starts collapsed.
                    if (i == 0)
                    {
                        lastOrders.invoice_header.Rotation = 90;
                        lastOrders.invoice_header.isVisible = true;
                    }
                    else
                    {
                        lastOrders.invoice_header.Rotation = 0;
                        lastOrders.invoice_header.isVisible = false;
                    }
                    i++;
                    foreach (var x in lastOrders.list_invoice_details)
                    {
                        // A zero-total line shows "€ 0.00" with RemoveZero false.
                        if (Convert.ToDecimal(x.line_total_grand) == 0)
                        {
                            x.RemoveZero = false;
                            x.line_total_grand = "€ 0.00";
                        }
                        else
                        {
                            x.RemoveZero = true;
                            // Shows the unit price: for example, a total of 10 with quantity 4
                            // gives " € 2.50".
                            x.line_total_grand = " € " + string.Format("{0:0.00}", Convert.ToDecimal(x.line_total_grand) / Convert.ToInt32(x.line_quantity));
                        }
                        if (!string.IsNullOrEmpty(x.line_comments))
                        {
                            x.ShowComment = true;
                        }
                        List<List_Modifiers> MyList = new List<List_Modifiers>();
                        // Lines flagged as modifiers are not added to FinalOrders, so they never
                        // appear as lines of their own.
                        if (!x.is_modifier)
                        {
                            foreach (var mod in x.list_modifiers)
                            {
                                // A free modifier gets RemoveZeroModifier false and a charged one
                                // gets true; charge_amount is then rewritten as euro text, such as
                                // "€ 1.50".
                                if (Convert.ToDecimal(mod.charge_amount) == 0)
                                {
                                    if (!string.IsNullOrEmpty(mod.item_code_365) && !mod.item_code_365.Equals("N/A"))
                                    {
                                        MyList.Add(mod);
                                    }
                                    mod.RemoveZeroModifier = false;
                                }
                                else
                                {
                                    if ("N/A".Equals(mod.item_code_365))
                                    {
                                        MyList.Add(mod);
                                    }
                                    if (string.IsNullOrEmpty(mod.item_code_365))
                                    {
                                        MyList.Add(mod);
                                    }
                                    mod.RemoveZeroModifier = true;

                                }
                                mod.charge_amount = "€ " + string.Format("{0:0.00}", Convert.ToDecimal(mod.charge_amount));
                            }
                            FinalOrders.Add(x);
                        }
                    }
                    // Details holds only the filtered lines, in their original order.
                    lastOrders.invoice_header.Details = FinalOrders.ToList();
                    Lastorders.Add(lastOrders.invoice_header);
                }
                // i is still 0 only when the response held no orders.
                if (i == 0)
                {
                    hasOrders = false;
                    donthaveOrders = true;
                }
                else
                {
                    hasOrders = true;
                    donthaveOrders = false;
                }

            }
        }
    }
}
