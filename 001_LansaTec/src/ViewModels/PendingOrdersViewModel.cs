/*
 * Loads the user's pending orders into Lastorders and sets hasOrders and donthaveOrders to say
 * whether any arrived. LoadOrders picks the query by user type and merges matching lines inside
 * each order through marchbatchsametable. It then colours lines by status, rewrites amounts as
 * euro text, drops zero-charge modifiers that carry an item code, and subtracts rejected lines
 * from each order total. The filled collection is also reachable through the static
 * LastordersStatic, which refers to the same collection object. Merging runs first because it sums
 * line totals as numbers, and those totals later become text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static LansaTec.Classes.ApiClasses.ListofBatchOrder;
using LansaTec.Classes.ApiResponses;
using LansaTec.Classes.Static;
using Xamarin.Forms;

namespace LansaTec.ViewModels
{
    partial class PendingOrdersViewModel : BaseViewModel
    {

        /// <summary>
        /// LoadOrders runs unawaited (async void); Lastorders is assigned right after the call,
        /// before any results are added.
        /// </summary>
        public PendingOrdersViewModel() : base("Pending Orders")
        {
            LoadOrders();
            Lastorders = new ObservableCollection<Invoice_Header>();
        }



        private bool _hasOrders;
        /// <summary>
        /// LoadOrders sets hasOrders and donthaveOrders together as opposite values, and only when
        /// the response is "OK"; otherwise both keep their default false.
        /// </summary>
        public bool hasOrders { get => _hasOrders; set => SetValue(ref _hasOrders, value); }


        private bool _donthaveOrders;
        public bool donthaveOrders { get => _donthaveOrders; set => SetValue(ref _donthaveOrders, value); }


        private ObservableCollection<Invoice_Header> _Lastorders;

        public ObservableCollection<Invoice_Header> Lastorders
        {
            get => _Lastorders;

            set => SetValue(ref _Lastorders, value);
        }
        /// <summary>
        /// Being static, this is shared by every instance. After LoadOrders it refers to the same
        /// collection as that instance's Lastorders, so items added through one are seen through
        /// the other.
        /// </summary>
        public static ObservableCollection<Invoice_Header> LastordersStatic
        {
            get;

            set;
        }

        public async void LoadOrders()
        {
            
            LastOrdersResponse response = new LastOrdersResponse();
            // A TypeofUser of "USERNAMENOTVALID" queries by the B2B customer code; any other value
            // queries by ID, station and store. Both ask only for "pending" orders.
            if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
            {
                 response = await UserTools.GetLastOrders(LogInManager.B2BUser.CustomerCode365, "pending", "", "", "");
            }
            else
            {
                   response = await UserTools.GetLastOrders("", "pending", CountItemsSqlite.ID, CountItemsSqlite.selectedstation,CountItemsSqlite.selectedstore);
            }

            if (response.ErrorContext.Equals("OK"))
            {
                int i = 0;

                // Merging happens inside each order; orders are never combined with one another
                // here.
                foreach (var invoice in marchbatchsametable(response._lastOrders.ToList()))
                {

                    // Sums the full line totals of rejected lines in this order, which are taken
                    // off the header total after the loop.
                    decimal MoneyofRejecteditems = 0;
                    ObservableCollection<List_Invoice_Details> details = new ObservableCollection<List_Invoice_Details>();

                    // The date is parsed, cut to its date part and rewritten as dd/MM/yyyy text;
                    // the Split leaves that text whole, since it has no space.
                    DateTime dt = Convert.ToDateTime(invoice.invoice_header.batch_invoice_date_utc0).Date;

                    invoice.invoice_header.batch_invoice_date_utc0 = dt.ToString("dd/MM/yyyy").Split(' ')[0];


                    // Only the first order gets Rotation 90 and isVisible true.
                    if (i == 0)
                    {
                        invoice.invoice_header.Rotation = 90;
                        invoice.invoice_header.isVisible = true;
                    }
                    else
                    {
                        invoice.invoice_header.Rotation = 0;
                        invoice.invoice_header.isVisible = false;
                    }
                    i++;

                    // FindAll runs on a copy and keeps lines whose is_subitem is false, so
                    // sub-items never reach Details or the rejected sum.
                    foreach (List_Invoice_Details detail in invoice.list_invoice_details.ToList().FindAll(c => c.is_subitem == false))
                    {
                        // Only the status code "APPROVED" gives green; every other code,
                        // "REJECTED" included, gives black.
                        if (detail.status_code_365.Equals("APPROVED"))
                        {
                            detail.color = Xamarin.Forms.Color.Green;
                        }
                        else
                        {
                            detail.color = Xamarin.Forms.Color.Black;
                        }

                        // A zero line total is set straight to "€ 0.00", so the quantity division
                        // below never runs for it.
                        if (Convert.ToDecimal(detail.line_total_grand) == 0)
                        {
                            detail.RemoveZero = false;
                            detail.line_total_grand = "€ 0.00";
                        }
                        else
                        {
                            if (detail.rejected)
                            {
                                // line_total_grand is already the whole line's amount, while the
                                // display below divides it by the quantity. For example, a total of
                                // 10 with a quantity of 2 deducts 10.
                                MoneyofRejecteditems = MoneyofRejecteditems + Convert.ToDecimal(detail.line_total_grand);
                            }

                            // This runs after the rejected amount is added, because it replaces
                            // the number with per-unit display text.
                            detail.line_total_grand = " € " + String.Format("{0:0.00}", Convert.ToDecimal(detail.line_total_grand) / Convert.ToInt32(detail.line_quantity));
                            detail.RemoveZero = true;
                        }

                        if (!String.IsNullOrEmpty(detail.line_comments))
                        {
                            detail.ShowComment = true;
                        }


                        // Modifiers to drop are collected here and removed after the loop, because
                        // removing from a List while a foreach walks it throws.
                        var removelist = new List<List_Modifiers>();

                        if (!detail.is_modifier)
                        {
                            foreach (List_Modifiers modifier in detail.list_modifiers)
                            {
                                // Only a modifier with a nonzero charge and a real item code (not
                                // empty and not "N/A") gets RemoveZeroModifier true. A zero charge
                                // with a real code is also removed from the line, while a zero
                                // charge with no code stays and is flagged false.
                                if (Convert.ToDecimal(modifier.charge_amount) == 0)
                                {
                                    if (!String.IsNullOrEmpty(modifier.item_code_365) && !modifier.item_code_365.Equals("N/A"))
                                    {
                                        removelist.Add(modifier);
                                    }

                                    modifier.RemoveZeroModifier = false;
                                }
                                else if (String.IsNullOrEmpty(modifier.item_code_365) || modifier.item_code_365.Equals("N/A"))
                                {
                                    modifier.RemoveZeroModifier = false;
                                }
                                else
                                {
                                    modifier.RemoveZeroModifier = true;
                                }




                                // The charge is tested as a number above before it becomes text
                                // here, since the "€" text would no longer convert with
                                // Convert.ToDecimal.
                                modifier.charge_amount = "€ " + String.Format("{0:0.00}", Convert.ToDecimal(modifier.charge_amount));
                            }

                            foreach (var mod in removelist)
                            {
                                detail.list_modifiers.Remove(mod);
                            }

                            // Only non-modifier lines go into Details; modifier lines are
                            // processed above but not added.
                            details.Add(detail);
                        }
                    }

                    invoice.invoice_header.Details = details.ToList();

                    // Rejected lines come off the header total: a total of 30 with one rejected
                    // line of 10 shows "€ 20.00".
                    invoice.invoice_header.total_grand = "€ " + String.Format("{0:0.00}", Convert.ToDecimal(Convert.ToDecimal(invoice.invoice_header.total_grand) - MoneyofRejecteditems));

                    Lastorders.Add(invoice.invoice_header);
                }

                LastordersStatic = Lastorders;


                // i counts the orders added, so zero here means the response was "OK" but held no
                // orders.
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


        /// <summary>
        /// Within each order, merges lines with the same item, comments and modifier names when
        /// check_calculation also agrees. Two rejected lines merge their quantities and totals. Two
        /// non-rejected lines merge only when their status codes match, and the added amount is i's
        /// unit price times j's quantity. When only one of the pair is rejected, the lines are
        /// flagged and kept apart.
        /// </summary>
        private List<List_Invoices> marchbatchsametable(List<List_Invoices> allbatches)
        {

            foreach (List_Invoices all in allbatches)
            {
                // Lines are copied into a list so merged lines can be removed; the result replaces
                // the order's array at the end.
                List<List_Invoice_Details> together = all.list_invoice_details.ToList();

                // The i loop stops one short of the end because the last line has no later line to
                // pair with. Removals shrink together.Count, which both loops read on each pass.
                for (int i = 0; i < together.Count - 1; i++)
                {

                    for (int j = i + 1; j < together.Count; j++)
                    {
                        bool sameLine = false;

                        // With equal modifier counts, each of i's modifier names must be found
                        // among j's. Names and item codes are compared with Equals, so case
                        // matters.
                        if (together[i].item_code_365.Equals(together[j].item_code_365) && check_calculation(together[i], together[j])
                            && String.Equals(together[i].line_comments, together[j].line_comments) && together[i].list_modifiers.Count == together[j].list_modifiers.Count)
                        {
                            sameLine = true;
                            foreach (var modif in together[i].list_modifiers)
                            {
                                bool modifierFound = false;
                                foreach (var modif2 in together[j].list_modifiers)
                                {
                                    if (modif.modifier_name.Equals(modif2.modifier_name))
                                    {
                                        modifierFound = true;
                                        break;
                                    }
                                }

                                if (!modifierFound)
                                {
                                    sameLine = false;
                                    break;
                                }
                            }
                        }

                        if (sameLine)
                        {

                            decimal value = 0;

                            decimal total = 0;

                            // These branches are where rejected is set on lines, and LoadOrders
                            // later reads it to build the rejected sum. A line that is never
                            // paired keeps the rejected value it already had.
                            if (together[i].status_code_365.Equals("REJECTED"))
                            {
                                together[i].rejected = true;


                                // A rejected merge adds j's own line total, so the merged line
                                // still carries the amount of both rejected lines.
                                value = 0;

                                if (together[j].status_code_365.Equals("REJECTED"))
                                {
                                    total = Convert.ToDecimal(together[j].line_total_grand);

                                    together[i].line_total_grand = Convert.ToString(Convert.ToDecimal(together[i].line_total_grand) + total);
                                    together[i].line_quantity += together[j].line_quantity;

                                    // After removing j, j-- makes the loop look at the line that
                                    // moved into index j.
                                    together.Remove(together[j]);
                                    j--;
                                }
                                else
                                {
                                    together[j].rejected = false;
                                }

                            }
                            else
                            {
                                together[i].rejected = false;

                                // A zero total or zero quantity gives a unit price of 0, which
                                // avoids dividing by zero; the merge then adds nothing to i's
                                // total but still adds j's quantity.
                                if (Convert.ToDecimal(together[i].line_total_grand) == 0 || Convert.ToInt32(together[i].line_quantity) == 0)
                                {
                                    value = 0;
                                }
                                else
                                {
                                    value = Convert.ToDecimal(together[i].line_total_grand) / Convert.ToInt32(together[i].line_quantity);
                                }

                                if (together[j].status_code_365.Equals("REJECTED"))
                                {
                                    together[j].rejected = true;
                                }
                                else if (together[i].status_code_365.Equals(together[j].status_code_365))
                                {
                                    // For example, i with total 10 and quantity 2 has unit price
                                    // 5; merging j with quantity 3 adds 15, leaving i at 25 for
                                    // quantity 5. The price is taken from i's current total, which
                                    // may already include earlier merges.
                                    total = value * Convert.ToInt32(together[j].line_quantity);

                                    together[i].line_total_grand = Convert.ToString(Convert.ToDecimal(together[i].line_total_grand) + total);
                                    together[i].line_quantity += together[j].line_quantity;

                                    together.Remove(together[j]);
                                    j--;
                                }
                            }






                        }
                    }

                }

                // Writes the merged lines back as a new array, so each order holds only the lines
                // that survived merging.
                all.list_invoice_details = together.ToArray();
            }



            return allbatches;
        }

        /// <summary>
        /// Two lines add up only when they were charged at the same unit price.
        /// </summary>
        private bool check_calculation(List_Invoice_Details first, List_Invoice_Details second)
        {
            return first.price_including_vat == second.price_including_vat;
        }

    }
}
