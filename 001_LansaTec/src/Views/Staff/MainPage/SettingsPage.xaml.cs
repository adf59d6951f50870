/*
 * Loads stored app settings into the page's switches and entries, then writes each change straight
 * back to Settings as the user edits. Dependent sections such as the VAT rows, tip slots and
 * default-quantity frames are shown, hidden or enabled from the same flags, both in the
 * constructor and in each toggle handler. The two stock toggles are different: they are also held
 * in backing fields and sent to the server only when Save_button runs. The save frame appears
 * after either stock toggle changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LansaTec.Extensions;
using Constants = LansaTec.Helpers.Constants;
using Settings = LansaTec.Helpers.Settings;

namespace LansaTec.Views.Staff.MainPage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsPage : ContentPage
	{
		/// <summary>
		/// Backing field for showstock; the ShowStock switch sets it and Save_button sends it.
		/// </summary>
		bool _showstock;
		
		/// <summary>
		/// Backing field for disablestock; the DisableStock switch sets it and Save_button sends it
		/// as "Y" or "N".
		/// </summary>
		bool _disablestock;

		/// <summary>
		/// The setter returns early when the value is unchanged, so OnPropertyChanged fires only on
		/// a real change.
		/// </summary>
		private bool showstock { get => _showstock; set { if (_showstock == value) { return; } _showstock = value; OnPropertyChanged(nameof(showstock)); } }

		private bool disablestock { get => _disablestock; set { if (_disablestock == value) { return; } _disablestock = value; OnPropertyChanged(nameof(disablestock)); } }


		public SettingsPage()
		{
			// Must run before any named control below is touched, because the XAML-generated
			// fields are assigned here.
			InitializeComponent();
			((NavigationPage) Application.Current.MainPage).BarBackgroundColor = LansaTec.Helpers.Constants.Blue;
			getitemsfromcategory.On = Settings.GetItemOnlyOfCategories;
			WhenitemsempyTa.On = Settings.EnableIFiSSue;
			UseIngredients.On = Settings.UseIngredients;
			ShowIngredients.On = Settings.ShowIngredients;
			HideIngredients.On = Settings.HideIngredients;
			delay.Text = Settings.Delay.ToString();
			scan.On = Settings.scantable;
			staticvat.On = Settings.staticVAT;
			tableinfo.On = Settings.TAbleInfoAfter;
			tableopensecondway.On = Settings.TAbleSecondway;
			// The VAT code and percent rows exist only for static VAT; staticvat_OnChanged applies
			// the same rule when the switch flips.
			if (Settings.staticVAT)
			{
				Stackvatcod.IsVisible = true;
				Stackvatper.IsVisible = true;
			}
			else
			{
				Stackvatcod.IsVisible = false;
				Stackvatper.IsVisible = false;
			}
			vatcod.Text = Settings.vatcode;
			vatper.Text = Settings.vatperc;
			Categorieline.Text = Convert.ToString(Settings.CategoriesByLine);
			Itemline.Text = Convert.ToString(Settings.ItemByLine);
			// The categories-per-line row is hidden when categories are laid out linearly;
			// Categories_OnOnChanged keeps this in step.
			Stackcategorieline.IsVisible = !Settings.CategoriesLinear;

			// Hidden until a stock toggle changes, because only those two settings need a server
			// save.
			FrameSave.IsVisible = false;
			Height.Text = Convert.ToString(Settings.height);
			Width.Text = Convert.ToString(Settings.width);
			Position.Text = Convert.ToString(Settings.position);
			ShowStock.On = Settings.ShowStock;
			DisableStock.On = Settings.DisableStock;
			additempopup.On = Settings.ShowPopUpOnAdditems;
			quantityThan1.On = Settings.OneitemThanQuantity;
			manycolors.On = Settings.ManyColorsThanGhost;
			UseDefaultQ.On = Settings.UseDefautlQuantity;
			this.D1.Text = Settings.DefaultQ1;
			this.D2.Text = Settings.DefaultQ2;
			this.D3.Text = Settings.DefaultQ3;
			this.D4.Text = Settings.DefaultQ4;
			this.MaxTips.Text = Convert.ToString(Settings.MaxTips);
			this.T1.Text = Settings.DefaultQTips1;
			this.T2.Text = Settings.DefaultQTips2;
			this.T3.Text = Settings.DefaultQTips3;
			this.T4.Text = Settings.DefaultQTips4;

			comboBox.Text = Settings.ItemPositioning;


			// Tip controls appear only when both payment and tips are allowed. MaxTips N shows the
			// first N slots; for example, 3 shows slots 1–3 and hides slot 4. A value outside 1–4
			// matches no case and leaves the slots as the XAML set them.
			if (Settings.AllowPayment && Settings.AllowTips)
			{
				PercInAmount.IsEnabled = true;
				TipsStackmax.IsVisible = true;
				switch (Settings.MaxTips)
				{
					case 1:
						{
							TipsSlot1.IsVisible = true;
							TipsSlot2.IsVisible = false;
							TipsSlot3.IsVisible = false;
							TipsSlot4.IsVisible = false;
							break;
						}
					case 2:
						{
							TipsSlot1.IsVisible = true;
							TipsSlot2.IsVisible = true;
							TipsSlot3.IsVisible = false;
							TipsSlot4.IsVisible = false;
							break;
						}
					case 3:
						{
							TipsSlot1.IsVisible = true;
							TipsSlot2.IsVisible = true;
							TipsSlot3.IsVisible = true;
							TipsSlot4.IsVisible = false;
							break;
						}
					case 4:
						{
							TipsSlot1.IsVisible = true;
							TipsSlot2.IsVisible = true;
							TipsSlot3.IsVisible = true;
							TipsSlot4.IsVisible = true;
							break;
						}
				}
			}
			else
			{
				// The tips switch can be used only while payment is allowed.
				if (Settings.AllowPayment == false)
				{
					allowtips.IsEnabled = false;
				}
				else
				{
					allowtips.IsEnabled = true;
				}

				TipsStackmax.IsVisible = false;
				TipsSlot1.IsVisible = false;
				TipsSlot2.IsVisible = false;
				TipsSlot3.IsVisible = false;
				TipsSlot4.IsVisible = false;
			}

			// The four default-quantity frames need both the add-item popup and the
			// use-default-quantity flag; with the popup off, that flag's switch is disabled too.
			if (Settings.ShowPopUpOnAdditems)
			{
				UseDefaultQ.IsEnabled = true;
				if (Settings.UseDefautlQuantity)
				{
					D1frame.IsVisible = true;
					D2frame.IsVisible = true;
					D3frame.IsVisible = true;
					D4frame.IsVisible = true;
				}
				else
				{
					D1frame.IsVisible = false;
					D2frame.IsVisible = false;
					D3frame.IsVisible = false;
					D4frame.IsVisible = false;
				}
			}
			else
			{
				UseDefaultQ.IsEnabled = false;
				D1frame.IsVisible = false;
				D2frame.IsVisible = false;
				D3frame.IsVisible = false;
				D4frame.IsVisible = false;
			}
		}

		/// <summary>
		/// Stores the value locally at once, copies it into the field Save_button reads, and
		/// reveals the save frame so the server can be updated.
		/// </summary>
		void ShowStock_Changed(object sender, ToggledEventArgs e)
		{
			Settings.ShowStock = e.Value;
			showstock = e.Value;
			FrameSave.IsVisible = true;
		}

		void DisableStock_Changed(object sender, ToggledEventArgs e)
		{
			Settings.DisableStock = e.Value;
			disablestock = e.Value;
			FrameSave.IsVisible = true;
		}

		/// <summary>
		/// Turns the two stock flags into "Y"/"N" and sends them in one server call. The frame is
		/// disabled while the call is awaited, so a second tap cannot start another request. On
		/// success the logged-in user object is updated to match.
		/// </summary>
		async void Save_button(object sender, EventArgs e)
		{
			var stock = string.Empty;
			var disable = string.Empty;
			FrameSave.IsEnabled = false;
			if (showstock)
			{
				stock = "Y";
			}

			else
			{
				stock = "N";
			}

			if (disablestock)
			{
				disable = "Y";
			}
			else
			{
				disable = "N";
			}

			// The empty third argument is sent as given; "BoolSettings" is the last argument
			// passed to UpdateB2BUser.
			var edittask = await LansaTec.Classes.Static.UserTools.UpdateB2BUser(LansaTec.Classes.Static.LogInManager.B2BUser.CustomerCode365, LansaTec.Classes.Static.LogInManager.B2BUser.UserName365, "",stock, disable, Settings.Password, "BoolSettings");
			if (edittask.IsSuccess)
			{
				// BooleanField01Value mirrors the show-stock flag and boolean_field_03_value
				// mirrors the disable-stock flag, matching the order they were sent in.
				LansaTec.Classes.Static.LogInManager.B2BUser.BooleanField01Value = showstock;
				LansaTec.Classes.Static.LogInManager.B2BUser.boolean_field_03_value = disablestock;
				FrameSave.IsVisible = false;
			}
			else
			{
				// Re-enabled so the user can retry; the local Settings values were already changed
				// by the toggle handlers.
				FrameSave.IsEnabled = true;
				this.ShowErrorMessage("Please connect to the internet", null);
			}
		}

		/// <summary>
		/// Linear categories need no per-line count, so the row is hidden when the switch is on.
		/// </summary>
		private void Categories_OnOnChanged(object sender, ToggledEventArgs e)
		{
			Settings.CategoriesLinear = e.Value;
			Stackcategorieline.IsVisible = !e.Value;
		}

		private void Position_Unfocused(object sender, FocusEventArgs e)
		{
			// Empty, non-numeric or out-of-range text puts the stored value back in the entry.
			try
			{
				Settings.position = Convert.ToInt32(Position.Text);
			}
			catch (Exception exception)
			{
				Position.Text = Convert.ToString(Settings.position);
			}
		}

		/// <summary>
		/// Same parse-or-restore pattern as Position_Unfocused: an invalid entry is replaced by the
		/// stored width.
		/// </summary>
		private void Width_Unfocused(object sender, FocusEventArgs e)
		{
			try
			{
				Settings.width = Convert.ToInt32(Width.Text);
			}
			catch (Exception exception)
			{
				Width.Text = Convert.ToString(Settings.width);
			}
		}

		/// <summary>
		/// Same parse-or-restore pattern, applied to the stored height.
		/// </summary>
		private void Height_Unfocused(object sender, FocusEventArgs e)
		{
			try
			{
				Settings.height = Convert.ToInt32(Height.Text);
			}
			catch (Exception exception)
			{
				Height.Text = Convert.ToString(Settings.height);
			}
		}

		private void ScanTable(object sender, ToggledEventArgs e)
		{
			Settings.scantable = e.Value;
		}

		/// <summary>
		/// Stores the flag and shows the VAT code and percent rows only while static VAT is on.
		/// </summary>
		private void staticvat_OnChanged(object sender, ToggledEventArgs e)
		{
			Settings.staticVAT = e.Value;
			if (e.Value)
			{
				Stackvatcod.IsVisible = true;
				Stackvatper.IsVisible = true;
			}
			else
			{
				Stackvatcod.IsVisible = false;
				Stackvatper.IsVisible = false;
			}
		}

		/// <summary>
		/// Stores the entry text as typed, with no format check.
		/// </summary>
		private void vatcod_Unfocused(object sender, FocusEventArgs e)
		{
			Settings.vatcode = vatcod.Text;
		}

		private void vatper_Unfocused(object sender, FocusEventArgs e)
		{
			Settings.vatperc = vatper.Text;
		}

		private void getitemsfromcategory_OnChanged(object sender, ToggledEventArgs e)
		{
			Settings.GetItemOnlyOfCategories = e.Value;
		}

		/// <summary>
		/// Turning the popup on shows the default-quantity frames only if default quantities are
		/// already in use. Turning it off hides them and disables that switch.
		/// </summary>
		private void OnaddItem_Changed(object sender, ToggledEventArgs e)
		{
			Settings.ShowPopUpOnAdditems = e.Value;
			if (e.Value)
			{
				UseDefaultQ.IsEnabled = true;
				if (Settings.UseDefautlQuantity)
				{
					D1frame.IsVisible = true;
					D2frame.IsVisible = true;
					D3frame.IsVisible = true;
					D4frame.IsVisible = true;
				}
			}
			else
			{
				UseDefaultQ.IsEnabled = false;
				D1frame.IsVisible = false;
				D2frame.IsVisible = false;
				D3frame.IsVisible = false;
				D4frame.IsVisible = false;
			}
		}

		private void AddoneOrQuantity_Changed(object sender, ToggledEventArgs e)
		{
			Settings.OneitemThanQuantity = e.Value;
		}

		private void ManyColors_Changed(object sender, ToggledEventArgs e)
		{
			Settings.ManyColorsThanGhost = e.Value;
		}
		/// <summary>
		/// Shows or hides all four default-quantity frames together.
		/// </summary>
		private void UseDefaultQ_Changed(object sender, ToggledEventArgs e)
		{
			Settings.UseDefautlQuantity = e.Value;
			if (e.Value)
			{
				D1frame.IsVisible = true;
				D2frame.IsVisible = true;
				D3frame.IsVisible = true;
				D4frame.IsVisible = true;
			}
			else
			{
				D1frame.IsVisible = false;
				D2frame.IsVisible = false;
				D3frame.IsVisible = false;
				D4frame.IsVisible = false;
			}
		}

		/// <summary>
		/// A decimal entry is cut at its first dot and prefixed with "0". For example, "2.5"
		/// becomes "02" and ".5" becomes "0"; text without a dot is stored unchanged.
		/// </summary>
		private void Default1_Unfocused(object sender, FocusEventArgs e)
		{
			if (D1.Text.Contains("."))
			{
				D1.Text = "0" + D1.Text.Split('.')[0];
			}
			Settings.DefaultQ1 = D1.Text;
		}

		/// <summary>
		/// Same truncation as Default1_Unfocused, for the second default quantity.
		/// </summary>
		private void Default2_Unfocused(object sender, FocusEventArgs e)
		{
			if (D2.Text.Contains("."))
			{
				D2.Text = "0" + D2.Text.Split('.')[0];
			}
			Settings.DefaultQ2 = D2.Text;
		}

		/// <summary>
		/// Same truncation, for the third default quantity.
		/// </summary>
		private void Default3_Unfocused(object sender, FocusEventArgs e)
		{
			if (D3.Text.Contains("."))
			{
				D3.Text = "0" + D3.Text.Split('.')[0];
			}
			Settings.DefaultQ3 = D3.Text;
		}


		/// <summary>
		/// Stores the flag only; no other control on this page depends on it.
		/// </summary>
		private void AllowEmptySingleselection_OnChanged(object sender, ToggledEventArgs e)
		{
			Settings.AllowEmptySingleSelection = e.Value;
		}

		/// <summary>
		/// Same truncation, for the fourth default quantity.
		/// </summary>
		private void Default4_Unfocused(object sender, FocusEventArgs e)
		{
			if (D4.Text.Contains("."))
			{
				D4.Text = "0" + D4.Text.Split('.')[0];
			}
			Settings.DefaultQ4 = D4.Text;
		}

		/// <summary>
		/// Enables the tips switch only while payment is allowed. When payment is on, the tip UI
		/// follows the same MaxTips slot rule as the constructor. When tips are off, PercInAmount
		/// is disabled and every tip row is hidden. Turning payment off changes only the tips
		/// switch, so the tip rows keep their current visibility.
		/// </summary>
		private void allowpayment_OnChanged(object sender, ToggledEventArgs e)
		{

			Settings.AllowPayment = e.Value;
			if (e.Value)
			{
				allowtips.IsEnabled = true;
			}
			else
			{
				allowtips.IsEnabled = false;
			}

			if (e.Value)
			{
				if (Settings.AllowTips)
				{

					TipsStackmax.IsVisible = true;
					switch (Settings.MaxTips)
					{
						case 1:
							{
								TipsSlot1.IsVisible = true;
								TipsSlot2.IsVisible = false;
								TipsSlot3.IsVisible = false;
								TipsSlot4.IsVisible = false;
								break;
							}
						case 2:
							{
								TipsSlot1.IsVisible = true;
								TipsSlot2.IsVisible = true;
								TipsSlot3.IsVisible = false;
								TipsSlot4.IsVisible = false;
								break;
							}
						case 3:
							{
								TipsSlot1.IsVisible = true;
								TipsSlot2.IsVisible = true;
								TipsSlot3.IsVisible = true;
								TipsSlot4.IsVisible = false;
								break;
							}
						case 4:
							{
								TipsSlot1.IsVisible = true;
								TipsSlot2.IsVisible = true;
								TipsSlot3.IsVisible = true;
								TipsSlot4.IsVisible = true;
								break;
							}
					}
				}
				else
				{
					PercInAmount.IsEnabled = false;
					TipsStackmax.IsVisible = false;
					TipsSlot1.IsVisible = false;
					TipsSlot2.IsVisible = false;
					TipsSlot3.IsVisible = false;
					TipsSlot4.IsVisible = false;
				}
			}
		}
	}
}
