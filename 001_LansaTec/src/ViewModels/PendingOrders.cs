/*
 * Loads the user's pending orders from the API and merges orders placed on the same day at the
 * same table. Each merged order becomes an Invoice_Header with display-ready text, added to
 * Lastorders. LoadOrders picks the query by user type and passes the result through marchbatch. It
 * then rewrites dates, totals, line prices and modifier charges as euro strings and sets the
 * visibility flags. marchbatch changes the batch objects in place and sums their amounts as
 * numbers, so that step has to run before LoadOrders turns those amounts into text.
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
    class PendingOrders
    {
        public PendingOrders()
        {
            // LoadOrders is async void, so the constructor continues without waiting; the
            // collection below is assigned before the first await completes only if the API call
            // does not finish synchronously.
            LoadOrders();
            Lastorders = new ObservableCollection<Invoice_Header>();
        }

        public ObservableCollection<Invoice_Header> Lastorders { get; set; }

      
        public async void LoadOrders()
        {
            
            LastOrdersResponse response = new LastOrdersResponse();
            // A UserCode of "USERNAMENOTVALID" queries by the B2B customer code for
            // "pending,Partialcompleted" orders; any other value queries "pending" orders by ID,
            // station and store.
            if (CountItemsSqlite.UserCode.Equals("USERNAMENOTVALID"))
            {
                 response = await UserTools.GetLastOrders(LogInManager.B2BUser.CustomerCode365, "pending,Partialcompleted", "", "", "");
            }
            else
            {
                response = await UserTools.GetLastOrders("", "pending", CountItemsSqlite.ID, CountItemsSqlite.selectedstation, CountItemsSqlite.selectedstore);
            }
            

            // With any ErrorContext other than "OK", nothing is added and Lastorders stays empty.
            if (response.ErrorContext.Equals("OK"))
            {
                // i counts orders after merging, so only the first merged order gets the open
                // state below.
                int i = 0;

                foreach (List_Invoices invoice in marchbatch(response._lastOrders.ToList()))
                {
                    ObservableCollection < List_Invoice_Details > details = new ObservableCollection<List_Invoice_Details>();

                    // The date text is parsed with Convert.ToDateTime and cut to its date part.
                    // The Split keeps the text before a space, and the dd/MM/yyyy text has none,
                    // so the whole date stays.
                    DateTime dt = Convert.ToDateTime(invoice.invoice_header.batch_invoice_date_utc0).Date;

                    invoice.invoice_header.batch_invoice_date_utc0 = dt.ToString("dd/MM/yyyy").Split(' ')[0];

                    // The numeric total is replaced by display text; for example, a merged total
                    // of 12.5 becomes "€ 12.50".
                    invoice.invoice_header.total_grand = "€ " + String.Format("{0:0.00}", Convert.ToDecimal(invoice.invoice_header.total_grand)); ;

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

                    // Every line, modifier lines included, gets its flags and price text, but only
                    // non-modifier lines are added to details below.
                    foreach (List_Invoice_Details detail in invoice.list_invoice_details)
                    {
                        if (Convert.ToDecimal(detail.line_total_grand) == 0)
                        {
                            detail.RemoveZero = false;
                        }
                        else
                        {
                            detail.RemoveZero = true;
                        }
                        if (!String.IsNullOrEmpty(detail.line_comments))
                        {
                            detail.ShowComment = true;
                        }


                        // The shown amount is the line total divided by its quantity. A line
                        // merged by marchbatch therefore shows a per-unit figure: totals 4 and 6
                        // with quantities 1 and 1 give 10 over 2, shown as " € 5.00".
                        detail.line_total_grand = " € " + String.Format("{0:0.00}", Convert.ToDecimal(detail.line_total_grand) / Convert.ToInt32(detail.line_quantity));

                        if (!detail.is_modifier)
                        {
                            foreach (List_Modifiers modifier in detail.list_modifiers)
                            {
                                if (Convert.ToDecimal(modifier.charge_amount) == 0)
                                {
                                    modifier.RemoveZeroModifier = false;
                                }
                                else {
                                    modifier.RemoveZeroModifier = true;
                                }


                                // The charge is tested as a number above before it becomes text
                                // here.
                                modifier.charge_amount = "€ " + String.Format("{0:0.00}", Convert.ToDecimal(modifier.charge_amount));
                            }
                            details.Add(detail);
                        }
                    }

                    invoice.invoice_header.Details = details.ToList();

                  
                    Lastorders.Add(invoice.invoice_header);
                }
                

            }
        }

        /// <summary>
        /// Merges each later batch that shares a date (the text before the first space of
        /// batch_invoice_date_utc0) and a table_number into the earlier one. It works in place and
        /// returns the same list.
        /// </summary>
        private List<List_Invoices> marchbatch(List<List_Invoices> allbatches)
        {


            for (int i = 0; i < allbatches.Count; i++)
            {
                for (int j = i + 1; j < allbatches.Count; j++)
                {

                    if (allbatches[i].invoice_header.batch_invoice_date_utc0.Split(' ')[0].Equals(allbatches[j].invoice_header.batch_invoice_date_utc0.Split(' ')[0]) && allbatches[i].invoice_header.table_number.Equals(allbatches[j].invoice_header.table_number))
                    {

                        // Each line of batch j is matched against the lines of batch i by item
                        // code and modifier names; the first match absorbs its quantity and total.
                        foreach (List_Invoice_Details detail in allbatches[j].list_invoice_details)
                        {
                            bool fromsame = false;
                            foreach (List_Invoice_Details detail1 in allbatches[i].list_invoice_details)
                            {
                                if (detail1.item_code_365.Equals(detail.item_code_365))
                                {
                                    // Lines with different modifier counts never match. With equal
                                    // counts, every modifier name on j's line must appear among
                                    // the names on i's line.
                                    if (detail1.list_modifiers.Count == detail.list_modifiers.Count)
                                    {
                                        fromsame = true;
                                        foreach (var modd in detail.list_modifiers)
                                        {

                                            bool modifierFound = false;
                                            foreach (var modd2 in detail1.list_modifiers)
                                            {
                                                if (modd.modifier_name.Equals(modd2.modifier_name))
                                                {
                                                    modifierFound = true;
                                                    break;
                                                }
                                            }
                                            if (!modifierFound)
                                            {
                                                fromsame = false;
                                                break;
                                            }
                                        }
                                    }


                                    if (fromsame)
                                    {
                                        detail1.line_quantity = detail1.line_quantity + detail.line_quantity;
                                        detail1.line_total_grand = Convert.ToString(Convert.ToDecimal(detail1.line_total_grand) + Convert.ToDecimal(detail.line_total_grand));
                                        break;
                                    }
                                }
                            }

                            // An unmatched line is appended by copying the array to a list and
                            // back, because list_invoice_details is replaced with a new array.
                            if (!fromsame)
                            {
                                var d = allbatches[i].list_invoice_details.ToList();
                                d.Add(detail);
                                allbatches[i].list_invoice_details = d.ToArray();
                            }
                        }

                        // The two header totals are summed as numbers; for example, totals 8 and
                        // 12 leave batch i with 20.
                        allbatches[i].invoice_header.total_grand = Convert.ToString(Convert.ToDecimal(allbatches[i].invoice_header.total_grand) +
                            Convert.ToDecimal(allbatches[j].invoice_header.total_grand));

                        // Removing j shifts the next batch into index j, so j-- makes the loop
                        // check that batch instead of skipping it. Batch i keeps its date and
                        // table, so later batches can still merge into it.
                        allbatches.Remove(allbatches[j]);
                        j--;

                    }
                }
            }



            return allbatches;

        }

    }
}
