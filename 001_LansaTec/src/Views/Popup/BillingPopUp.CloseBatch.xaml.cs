/*
 * Finishes a bill from a popup by reporting one payment to the 365 close-batch call and showing
 * the result in a green or red frame. Confirm and TryAgainCash_Clicked post a CASH payment whose
 * amount is taken from the Total label. PaymentSucceedProccess parses a query-string-like reply
 * and, if its message says successful, posts a VIVA payment. Every post sends a one-item list
 * through UserTools.PostClosebatch with the batch365 field. When a post fails, the Type and
 * Vivaresponse fields record what to retry, and Confirm_Clicked reads them: "VIVA" reopens the pay
 * grid, while "365" re-parses the stored reply and posts it again.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.Static;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LansaTec.ViewModels;
using LansaTec.Extensions;
using LansaTec.Helpers;

namespace LansaTec.Views.Popup
{
    public partial class BillingPopUp : PopupPage
    {
        /// <summary>
        /// Runs only after the user answers YES; a NO answer leaves the popup as it was.
        /// </summary>
        async void Confirm(object sender, EventArgs e)
        {
            bool answer = await DisplayAlert("Payed?", "Are you sure you received the payment amount?", "YES", "NO");
            if (answer)
            {
                this.ShowProgressBar(true, true, "Sending result to 365");

                Random rnd = new Random();
                // The payment number is the current time with slashes, colons, spaces and AM/PM
                // removed, plus a random value from 1000 to 9998 (Next's upper bound is
                // exclusive). The random part keeps two presses in the same second apart.
                // DateTime.ToString follows the current culture, so the order of the digits varies
                // between devices.
                string RANDOM =  "CPWA" + DateTime.Now.ToString().Replace("/", "").Replace(":", "").Replace(" ", "").Replace("PM","").Replace("AM", "") + rnd.Next(1000, 9999);

                // Convert.ToDecimal parses the Total label with the current culture and throws
                // FormatException if it is not a number, before anything is posted.
                Json.Classes.CloseBatch.List_Invoice_Payments payment = new Json.Classes.CloseBatch.List_Invoice_Payments { payment_type_code_365 = "CASH", payment_number = RANDOM, payment_amount = Convert.ToDecimal(this.Total.Text), payment_description = "", payment_comments = "" };
                List<Json.Classes.CloseBatch.List_Invoice_Payments> payments = new List<Json.Classes.CloseBatch.List_Invoice_Payments>();
                payments.Add(payment);

                // The list always holds exactly this one payment, and batch365 is a field of the
                // popup.
                ApiResponse responsePayment = await UserTools.PostClosebatch(batch365, payments);

                if (responsePayment.ResponseCode.Equals(Constants.ApiResponseSuccess))
                {
                    this.ResponseFrameCash.IsVisible = true;
                    this.ResponseLabelCash.Text = $"✓  Payment was Succeful";
                    this.ResponseLabelCash.FontSize = 25; this.ResponseLabelCash.TextColor = Color.Green; this.ResponseFrameCash.BorderColor = Color.Green;
                    this.tryagainCash.IsVisible = false;
                }
                else
                {
                    this.ResponseFrameCash.IsVisible = true;
                    this.ResponseLabelCash.Text = $"✗   Table: {CountItemsSqlite.ID } must be closed from POS because of the following issue {responsePayment.ResponseMsg}";

                    this.ResponseLabelCash.FontSize = 25; this.ResponseLabelCash.TextColor = Color.Red; this.ResponseFrameCash.BorderColor = Color.Red;
                    // On failure the cash retry button is shown and Type is set to "365" for
                    // Confirm_Clicked.
                    this.tryagainCash.IsVisible = true;
                    this.Type = "365";
                }
                this.ShowProgressBar(false);
                // The finish grid replaces the pay grid whether the post succeeded or not.
                this.GridFinishCash.IsVisible = true;
                this.GridPayCash.IsVisible = false;
            }
        }

        /// <summary>
        /// Expects a reply shaped like a URL query, for example
        /// "message=Transaction_successful&amp;action=...&amp;rrn=...&amp;cardType=...". Each field
        /// is read by cutting the text from just after its key up to a known key that follows it.
        /// </summary>
        async void PaymentSucceedProccess(string responsePayment)
        {
            // The message runs from after the first "message=" to the last "&action". The slice
            // needs both keys to be present, in that order.
            int startIndexForMessage = responsePayment.IndexOf("message=") + "message=".Length;
            int endIndexForMessage = responsePayment.LastIndexOf("&action");
            string message = responsePayment.Substring(startIndexForMessage, endIndexForMessage - startIndexForMessage);
            // Digits and hyphens are stripped, and brackets and underscores become spaces. So
            // "Transaction_(12)_successful" becomes "Transaction    successful", and the
            // word-boundary test below can match it.
            message = Regex.Replace(message, @"[\d-]", string.Empty).Replace('(', ' ').Replace(')', ' ').Replace('_', ' ');


            // The cleaned message decides success. Only a message containing the lowercase word
            // "successful" (not "unsuccessful") leads to reporting the payment to 365.
            if (Regex.IsMatch(message, @"\bsuccessful\b"))
            {
                this.ShowProgressBar(true, true, "Sending result to 365");

                //     STARTING INDEX      +   LENGTH OF 'rrn='  
                int START = responsePayment.IndexOf("rrn=") + "rrn=".Length;
                // Each field ends at the last occurrence of the key after it. So the reply must
                // list rrn before cardType, amount before tipAmount, and tipAmount before
                // verificationMethod.
                int END = responsePayment.LastIndexOf("&cardType");
                string rrn = responsePayment.Substring(START, END - START);          //    rrn 

                ///////////////////
                START = responsePayment.IndexOf("amount=") + "amount=".Length;
                END = responsePayment.LastIndexOf("&tipAmount");
                // IndexOf is case-sensitive, so "amount=" does not match inside "tipAmount=".
                string amount = responsePayment.Substring(START, END - START);           // amount
                ///////////////////
                START = responsePayment.IndexOf("tipAmount=") + "tipAmount=".Length;
                END = responsePayment.LastIndexOf("&verificationMethod");
                string tipAmount = responsePayment.Substring(START, END - START);            // tipAmount

                // The rrn read from the reply becomes the payment number sent to 365.
                Json.Classes.CloseBatch.List_Invoice_Payments payment = new Json.Classes.CloseBatch.List_Invoice_Payments { payment_type_code_365 = "VIVA", payment_number= rrn , payment_description = "", payment_comments = "" };

                 // Both amounts arrive in minor units and are divided by 100: amount=1250 with
                 // tipAmount=100 gives 12.50 + 1.00 = 13.50. When the tip is 0, the else branch
                 // adds 0, so both branches give the same total.
                 if (Convert.ToDecimal(tipAmount) != 0)
                     payment.payment_amount = (Convert.ToDecimal(amount) / 100) + (Convert.ToDecimal(tipAmount) / 100); else  payment.payment_amount = (Convert.ToDecimal(amount) / 100) + Convert.ToDecimal(tipAmount);


                List<Json.Classes.CloseBatch.List_Invoice_Payments> payments = new List<Json.Classes.CloseBatch.List_Invoice_Payments>();
                payments.Add(payment);

                ApiResponse responsePaymentVIVA = await UserTools.PostClosebatch(batch365, payments);

                if (responsePaymentVIVA.ResponseCode.Equals(Constants.ApiResponseSuccess))
                {
                    this.ResponseFrame.IsVisible = true;
                    this.ResponseLabel.Text = $"✓  Payment was Succeful";
                    this.ResponseLabel.FontSize = 25; this.ResponseLabel.TextColor = Color.Green; this.ResponseFrame.BorderColor = Color.Green;
                    this.tryagain.IsVisible = false;
                }
                else
                {
                    this.ResponseFrame.IsVisible = true;
                    this.ResponseLabel.Text = $"✗  {responsePaymentVIVA.ResponseMsg}";
                    this.ResponseLabel.FontSize = 25; this.ResponseLabel.TextColor = Color.Red; this.ResponseFrame.BorderColor = Color.Red;
                    this.tryagain.IsVisible = true;
                    // Keeping the raw reply lets Confirm_Clicked resend the same payment without
                    // it being taken again.
                    this.Vivaresponse = responsePayment;
                    this.Type = "365";
                }

                this.ShowProgressBar(false);
            }
            else
            {
                this.ResponseFrame.IsVisible = true;
                this.ResponseLabel.Text = $"✗  {message}";
                this.ResponseLabel.FontSize = 25; this.ResponseLabel.TextColor = Color.Red; this.ResponseFrame.BorderColor = Color.Red;
                this.tryagain.IsVisible = true;
                // A message that is not successful sets Type to "VIVA", so Confirm_Clicked reopens
                // the pay grid instead of posting to 365.
                this.Type = "VIVA";
            }
            // The finish grid replaces the pay grid on every path, after the progress bar is
            // hidden.
            this.GridPay.IsVisible = false;
            this.GridFinish.IsVisible = true;
        }

        /// <summary>
        /// Retries the cash post without asking the user again. The payment number is built afresh
        /// from CustomerCode365 and the current time, with only slashes removed, so its prefix
        /// differs from the one Confirm sends. Unlike Confirm, it does not switch the grids.
        /// </summary>
        async void TryAgainCash_Clicked(object sender, EventArgs e)
        {
            this.ShowProgressBar(true, true, "Sending result to 365");

            // The amount is read again from the Total label, with the same parsing and exception
            // rule as in Confirm.
            Json.Classes.CloseBatch.List_Invoice_Payments payment = new Json.Classes.CloseBatch.List_Invoice_Payments { payment_type_code_365 = "CASH", payment_number = "PCW" + LogInManager.B2BUser.CustomerCode365 + DateTime.Now.ToString().Replace("/", ""), payment_amount = Convert.ToDecimal(this.Total.Text), payment_description="", payment_comments="" };

            List<Json.Classes.CloseBatch.List_Invoice_Payments> payments = new List<Json.Classes.CloseBatch.List_Invoice_Payments>();
            payments.Add(payment); 

            ApiResponse responsePayment = await UserTools.PostClosebatch(batch365, payments);

            // Like the other paths, this retry judges success by ResponseCode.
            if (responsePayment.ResponseCode.Equals(Constants.ApiResponseSuccess))
            {
                this.ResponseFrameCash.IsVisible = true;
                this.ResponseLabelCash.Text = $"✓  Payment was Succeful";
                this.ResponseLabelCash.FontSize = 25; this.ResponseLabelCash.TextColor = Color.Green; this.ResponseFrameCash.BorderColor = Color.Green;
                this.tryagainCash.IsVisible = false;
            }
            else
            {
                this.ResponseFrameCash.IsVisible = true;
                this.ResponseLabelCash.Text = $"✗   Table: {CountItemsSqlite.ID } must be closed from POS because of the following issue {responsePayment.ResponseMsg}";
                    
                this.ResponseLabelCash.FontSize = 25; this.ResponseLabelCash.TextColor = Color.Red; this.ResponseFrameCash.BorderColor = Color.Red;
                this.tryagainCash.IsVisible = true;
                // Type stays "365", so the user can press retry again after another failure.
                this.Type = "365" ;
            }

            this.ShowProgressBar(false);
        }

        /// <summary>
        /// Acts on the Type left by a failed attempt. Any value other than "VIVA" or "365" does
        /// nothing.
        /// </summary>
        async void Confirm_Clicked(object sender, EventArgs e)
        {
            if (Type.Equals("VIVA"))
            {
                this.GridPay.IsVisible = true;
                // Re-enabling the payment control lets the user start a new attempt from the pay
                // grid.
                this.payment.IsEnabled = true;
                this.GridFinish.IsVisible = false;
            }
            else if (Type.Equals("365"))
            {
                this.ShowProgressBar(true, true, "Sending result to 365");

                // Applies the same slicing and minor-unit rule as PaymentSucceedProccess to the
                // stored Vivaresponse. The reply must still hold all the keys in the same order.
                int START = Vivaresponse.IndexOf("rrn=") + "rrn=".Length;
                int END = Vivaresponse.LastIndexOf("&cardType");
                string rrn = Vivaresponse.Substring(START, END - START);          //    rrn 

                ///////////////////
                START = Vivaresponse.IndexOf("amount=") + "amount=".Length;
                END = Vivaresponse.LastIndexOf("&tipAmount");
                string amount = Vivaresponse.Substring(START, END - START);           // amount
                ///////////////////
                START = Vivaresponse.IndexOf("tipAmount=") + "tipAmount=".Length;
                END = Vivaresponse.LastIndexOf("&verificationMethod");
                string tipAmount = Vivaresponse.Substring(START, END - START);            // tipAmount

                Json.Classes.CloseBatch.List_Invoice_Payments payment = new Json.Classes.CloseBatch.List_Invoice_Payments { payment_type_code_365 = "VIVA", payment_number = rrn, payment_description = "", payment_comments = "" };

                if (Convert.ToDecimal(tipAmount) != 0)
                    payment.payment_amount = (Convert.ToDecimal(amount) / 100) + (Convert.ToDecimal(tipAmount) / 100); else payment.payment_amount = (Convert.ToDecimal(amount) / 100) + Convert.ToDecimal(tipAmount);

                List<Json.Classes.CloseBatch.List_Invoice_Payments> payments = new List<Json.Classes.CloseBatch.List_Invoice_Payments>();
                payments.Add(payment); 

                // The post uses the same batch365 as the first attempt, with one payment in the
                // list.
                ApiResponse responsePayment = await UserTools.PostClosebatch(batch365, payments);

                if (responsePayment.ResponseCode.Equals(Constants.ApiResponseSuccess))
                {
                    this.ResponseFrame.IsVisible = true;
                    this.ResponseLabel.Text = $"✓  Payment was Succeful";
                    this.ResponseLabel.FontSize = 25; this.ResponseLabel.TextColor = Color.Green; this.ResponseFrame.BorderColor = Color.Green;
                    this.tryagain.IsVisible = false;
                }
                else
                {
                    this.ResponseFrame.IsVisible = true;
                    this.ResponseLabel.Text = $"✗   Table: {CountItemsSqlite.ID } must be closed from POS because of the following issue {responsePayment.ResponseMsg}";
                        
                    this.ResponseLabel.FontSize = 25; this.ResponseLabel.TextColor = Color.Red; this.ResponseFrame.BorderColor = Color.Red;
                    this.tryagain.IsVisible = true;
                    // Type stays "365" after another failure, so each later press posts the same
                    // stored reply again.
                    this.Type = "365" ;
                }

                this.ShowProgressBar(false);
            }
        }
    }
}
