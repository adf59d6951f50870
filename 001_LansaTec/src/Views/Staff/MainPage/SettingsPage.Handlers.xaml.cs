/*
 * Event handlers for a staff settings page, each copying a control's value into the static
 * Settings store when the control changes or loses focus. Several handlers also tidy the entered
 * text or show and hide dependent controls. Tip-slot visibility follows Settings.MaxTips and is
 * recomputed both when the tip switch flips and when the maximum count is edited. A pair of check
 * boxes picks the API address and is shown only while a fixed code sits in an entry. The
 * ingredient switches form a chain: hide depends on show, and show depends on use.
 */
using System;
using System.Linq;
using LansaTec.Extensions;
using LansaTec.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.Staff.MainPage {
    public partial class SettingsPage : ContentPage {
        /// <summary>
        /// Stores the switch, then on turning on shows the slot stack and the first MaxTips slots,
        /// so MaxTips 2 shows slots 1 and 2 and hides 3 and 4. A stored count outside 1–4 matches
        /// no case and leaves slot visibility as it was. Turning off hides the stack and all four
        /// slots; PercInAmount is enabled on turning on but not disabled on turning off.
        /// </summary>
        private void allowtips_OnChanged(object sender, ToggledEventArgs e) {
            Settings.AllowTips = e.Value;
            if (e.Value) {
                PercInAmount.IsEnabled = true;
                TipsStackmax.IsVisible = true;

                switch (Settings.MaxTips) {
                    case 1:
                        TipsSlot1.IsVisible = true;
                        TipsSlot2.IsVisible = false;
                        TipsSlot3.IsVisible = false;
                        TipsSlot4.IsVisible = false;
                        break;

                    case 2:
                        TipsSlot1.IsVisible = true;
                        TipsSlot2.IsVisible = true;
                        TipsSlot3.IsVisible = false;
                        TipsSlot4.IsVisible = false;
                        break;

                    case 3:
                        TipsSlot1.IsVisible = true;
                        TipsSlot2.IsVisible = true;
                        TipsSlot3.IsVisible = true;
                        TipsSlot4.IsVisible = false;
                        break;

                    case 4:
                        TipsSlot1.IsVisible = true;
                        TipsSlot2.IsVisible = true;
                        TipsSlot3.IsVisible = true;
                        TipsSlot4.IsVisible = true;
                        break;
                }
            } else {
                TipsStackmax.IsVisible = false;
                TipsSlot1.IsVisible = false;
                TipsSlot2.IsVisible = false;
                TipsSlot3.IsVisible = false;
                TipsSlot4.IsVisible = false;
            }
        }

        private void PercInAmount_OnChanged(object sender, ToggledEventArgs e) {
            Settings.PercentInsteadofAmount = e.Value;
        }

        /// <summary>
        /// Drops any fractional part before the range check, so "3.7" becomes "3". Counts below 1
        /// or above 4 show an error and restore the stored count. Text that cannot be parsed,
        /// including empty text, lands in the catch, which shows an error but leaves the entry text
        /// unchanged.
        /// </summary>
        private void MaxTips_Unfocused(object sender, FocusEventArgs e) {
            try {
                if (MaxTips.Text.Contains('.')) {
                    MaxTips.Text = ((MaxTips.Text).Split('.'))[0];
                }

                if (Convert.ToInt32 (MaxTips.Text) < 1 || Convert.ToInt32(MaxTips.Text) >4 ) {
                    this.ShowErrorMessage ("You cant have 0 Tips slot or more than 4", null);
                    MaxTips.Text = Convert.ToString (Settings.MaxTips);
                } else {

                    Settings.MaxTips = Convert.ToInt32(MaxTips.Text);
                     // Uses the same count-to-slot mapping as allowtips_OnChanged, so both
                     // switches must be changed together if the number of slots changes.
                     switch (Settings.MaxTips) {
                        case 1:
                            TipsSlot1.IsVisible = true;
                            TipsSlot2.IsVisible = false;
                            TipsSlot3.IsVisible = false;
                            TipsSlot4.IsVisible = false;
                            break;

                        case 2:
                            TipsSlot1.IsVisible = true;
                            TipsSlot2.IsVisible = true;
                            TipsSlot3.IsVisible = false;
                            TipsSlot4.IsVisible = false;
                            break;

                        case 3:
                            TipsSlot1.IsVisible = true;
                            TipsSlot2.IsVisible = true;
                            TipsSlot3.IsVisible = true;
                            TipsSlot4.IsVisible = false;
                            break;

                        case 4:
                            TipsSlot1.IsVisible = true;
                            TipsSlot2.IsVisible = true;
                            TipsSlot3.IsVisible = true;
                            TipsSlot4.IsVisible = true;
                            break;
                    }
                }
            } catch (Exception exception) {
                this.ShowErrorMessage ("Add valid number For Maximum Slots for Tips", null);
            }
        }

        /// <summary>
        /// Pads a leading or trailing decimal point so the stored text reads as a number. For
        /// example ".5" becomes "0.5", "5." becomes "5.00", and "." becomes "0." and then "0.00".
        /// Any other text, numeric or not, is stored exactly as typed.
        /// </summary>
        private void T1_Unfocused(object sender, FocusEventArgs e) {
            if (T1.Text.StartsWith(".")) {
                T1.Text = "0" + T1.Text;
            }

            if (T1.Text.EndsWith(".")) {
                T1.Text = T1.Text + "00";
            }

            Settings.DefaultQTips1 =  T1.Text;
        }

        /// <summary>
        /// Applies the same padding as T1_Unfocused and stores the result in the second default
        /// tip.
        /// </summary>
        private void T2_Unfocused(object sender, FocusEventArgs e) {
            if (T2.Text.StartsWith(".")) {
                T2.Text = "0" + T2.Text;
            }

            if (T2.Text.EndsWith(".")) {
                T2.Text = T2.Text + "00";
            }

            Settings.DefaultQTips2 = T2.Text;
        }

        private void T3_Unfocused(object sender, FocusEventArgs e) {
            if (T3.Text.StartsWith(".")) {
                T3.Text = "0" + T3.Text;
            }

            if (T3.Text.EndsWith(".")) {
                T3.Text = T3.Text + "00";
            }

            Settings.DefaultQTips3 = T3.Text;
        }

        private void T4_Unfocused(object sender, FocusEventArgs e) {
            if (T4.Text.StartsWith(".")) {
                T4.Text = "0" + T4.Text;
            }

            if (T4.Text.EndsWith(".")) {
                T4.Text = T4.Text + "00";
            }

            Settings.DefaultQTips4 = T4.Text;
        }

        /// <summary>
        /// The category is always stored upper-cased, whatever case was typed.
        /// </summary>
        private void maincategory_Unfocused(object sender, FocusEventArgs e) {
            Settings.MainCategory = maincategory.Text.ToUpper();
        }

        /// <summary>
        /// Any integer is accepted, including zero and negatives. Empty or non-numeric text makes
        /// Convert throw, and the catch puts the stored value back in the entry.
        /// </summary>
        private void Categorieline_Unfocused(object sender, FocusEventArgs e) {
            try {
                Settings.CategoriesByLine = Convert.ToInt32(Categorieline.Text);

            } catch (Exception exception) {
                Categorieline.Text = Convert.ToString(Settings.CategoriesByLine);
            }
        }

        private void Itemline_Unfocused(object sender, FocusEventArgs e) {
            try {
                Settings.ItemByLine = Convert.ToInt32(Itemline.Text);
            } catch (Exception exception) {
                Itemline.Text = Convert.ToString(Settings.ItemByLine);
            }
        }

        /// <summary>
        /// The Api panel is visible only while the entry holds exactly the fixed code; any further
        /// keystroke hides it again. On showing, the boxes reflect Settings.Api: the test box is
        /// checked only when the stored address equals the test address, and every other value
        /// checks the real box.
        /// </summary>
        private void MyEntry_TextChanged(object sender, TextChangedEventArgs e) {
            if (e.NewTextValue.Equals("ADMIN_CODE_PLACEHOLDER")) {
                Api.IsVisible = true;
                if (Settings.Api.Equals("http://test.api.waiterservice.example/")) {
                    test.IsChecked = true;
                    real.IsChecked = false;
                } else {
                    test.IsChecked = false;
                    real.IsChecked = true;
                }
            } else {
                Api.IsVisible = false;
            }
        }

        /// <summary>
        /// This handler and test_CheckedChanged mirror each other, and setting IsChecked inside one
        /// raises the other. Tracing a check of real: test is unchecked, so test_CheckedChanged
        /// runs with false, checks real (already checked, so no further event) and stores the real
        /// address. Unchecking either box therefore checks the other, and exactly one address ends
        /// up stored.
        /// </summary>
        private void real_CheckedChanged(object sender, CheckedChangedEventArgs e) {
            if (e.Value) {
                test.IsChecked = false;
                real.IsChecked = true;
                Settings.Api = "https://api.waiterservice.example/";
            } else {
                test.IsChecked = true;
                real.IsChecked = false;
                Settings.Api = "http://test.api.waiterservice.example/";
            }
        }

        private void test_CheckedChanged(object sender, CheckedChangedEventArgs e) {
            if (e.Value) {
                test.IsChecked = true;
                real.IsChecked = false;
                Settings.Api = "http://test.api.waiterservice.example/";
            } else {
                test.IsChecked = false;
                real.IsChecked = true;
                Settings.Api = "https://api.waiterservice.example/";
            }
        }

        private void Whenitemsempy(object sender, ToggledEventArgs e) {
            Settings.EnableIFiSSue = e.Value;
        }

        /// <summary>
        /// Settings.UseIngredients is written before the dependent switches are turned off. Setting
        /// ShowIngredients.On raises ShowIngredients_Changed, and because that handler reads the
        /// flag already stored here, it sees "off" and keeps show cleared instead of storing a
        /// stale value.
        /// </summary>
        private void UseIngredients_Changed(object sender, ToggledEventArgs e) {
            Settings.UseIngredients = e.Value;
            if (!e.Value) {
                Settings.ShowIngredients = false;
                
                ShowIngredients.On = false;
                HideIngredients.On = false;
                Settings.HideIngredients = false;
            }
        }

        /// <summary>
        /// Show can only be switched on while ingredients are in use; otherwise the switch is
        /// flipped straight back off.
        /// </summary>
        private void ShowIngredients_Changed(object sender, ToggledEventArgs e) {
            if (Settings.UseIngredients) {
                Settings.ShowIngredients = e.Value;
            } else {
                ShowIngredients.On = false;
                Settings.ShowIngredients = false;
            }
        }

        /// <summary>
        /// Hide is gated on the stored ShowIngredients flag, not on UseIngredients, so it can only
        /// stay on while show is on.
        /// </summary>
        private void HideIngredients_Changed(object sender, ToggledEventArgs e) {
            if (Settings.ShowIngredients) {
                Settings.HideIngredients = e.Value;
            } else {
                HideIngredients.On = false;
                Settings.HideIngredients = false;
            }
        }

        private void comboBox_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) {
            // A null or empty selection resets the box text to "Default" and leaves the stored
            // positioning untouched. Any other value is written only when it differs from the
            // stored one.
            var type = e.Value?.ToString();
            if (type == null || string.IsNullOrEmpty(type)) {
                comboBox.Text = "Default";
                return;
            }

            if (!type.Equals(Settings.ItemPositioning)) {
                Settings.ItemPositioning = type;
            }

        }

        private void TableInfo(object sender, ToggledEventArgs e) {
            Settings.TAbleInfoAfter = e.Value;
        }

        private void TableOpenSecondway(object sender, ToggledEventArgs e) {
            Settings.TAbleSecondway = e.Value;
        }

        /// <summary>
        /// Keeps only the whole part of the delay, for example "2.9" gives 2 and ".5" gives 0;
        /// empty or non-numeric text puts the stored value back in the entry.
        /// </summary>
        private void Delay_OnUnfocused_Unfocused(object sender, FocusEventArgs e) {
            try {
                if (delay.Text.Contains(".")) {
                    var str = delay.Text.Split('.')[0];
                    if (string.IsNullOrEmpty(str)) {
                        str = "0";
                    }

                    Settings.Delay = Convert.ToInt32(str);
                } else {
                    // Text without a decimal point is parsed directly, so "-3" stores -3, and
                    // empty text throws into the catch.
                    Settings.Delay =Convert.ToInt32(delay.Text);
                }
            } catch (Exception exception) {
                delay.Text = Convert.ToString(Settings.Delay);
            }
        }
    }
}
